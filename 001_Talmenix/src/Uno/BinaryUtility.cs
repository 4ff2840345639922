/*
 * Wraps BinaryFormatter to turn objects into byte arrays and files and back again. Any exception
 * is logged through Unity's Debug and a default value is returned instead of throwing; the path
 * overloads are built on the byte-array ones.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
namespace Talmenix.Uno{
    public class BinaryUtility {
        /// <summary>
        /// Returns default(T) when deserialization or the cast to T fails, so a null or zero result
        /// cannot be told apart from a stored default.
        /// </summary>
        public static T DeserializeBinary<T>(byte[] bytes){
            try {
                BinaryFormatter formatter=new BinaryFormatter ();
                using (MemoryStream stream = new MemoryStream(bytes)) {
                    return (T)formatter.Deserialize(stream);
                }
            } catch (System.Exception e) {
                UnityEngine.Debug.LogException(e);
            }
            return default(T);
        }
        public static T DeserializeBinary<T>(string path){
            // A missing file returns default(T) without logging anything.
            if(!File.Exists(path))
            {
                return default(T);
            }
            return DeserializeBinary<T>(File.ReadAllBytes(path));
        }

        public static void SerializeBinary(string path,object o){
            if(string.IsNullOrEmpty(path))            {
                return;
            }
            byte[] bytes=SerializeBinary(o);
            BBFileUtil.WriteAllBytes(path,bytes);
        }
        /// <summary>
        /// Returns null on failure, for example when the graph contains a type not marked as
        /// serializable.
        /// </summary>
        public static byte[] SerializeBinary(object o){
            try {
                BinaryFormatter bf=new BinaryFormatter ();
                using (MemoryStream ms = new MemoryStream()) {
                    bf.Serialize(ms, o);
                    return ms.ToArray();
                }
            } catch (System.Exception e) {
                UnityEngine.Debug.LogException(e);
            }
            return null;
        }
    }
}
