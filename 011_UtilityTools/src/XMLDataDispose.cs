/*
 * Saves and loads objects as XML using XmlSerializer, with the same Write and Read pair as the
 * binary variant.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace UtilityTools
{
    public class XMLDataDispose : IDataDispose
    {
        public void Write<T>(string path, T t)
        {
            var fileStream = new FileStream(path, FileMode.Create);
            var serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(fileStream, t);
            fileStream.Close();
        }

        public T Read<T>(string path)
        {
            var fileStream = new FileStream(path, FileMode.Open);
            var serializer = new XmlSerializer(typeof(T));
            // Reading goes through an XmlReader with DTDs prohibited and no resolver, so a
            // document with a DOCTYPE throws and no external entities are fetched.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            var t = (T)serializer.Deserialize(XmlReader.Create(fileStream, settings));
            fileStream.Close();
            return t;
        }
    }
}
