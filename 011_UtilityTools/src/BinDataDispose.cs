/*
 * Saves and loads any DataContract-serializable object in a file using the binary XML format.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace UtilityTools
{
    /// <summary>
    /// 辅助类 - 二进制文件序列化
    /// </summary>
    public class BinDataDispose: IDataDispose
    {
        /// <summary>
        /// FileMode.Create replaces any existing file. Flush must come before Close so the writer's
        /// buffered bytes reach the stream.
        /// </summary>
        public void Write<T>(string path, T t)
        {
            // 把内存当中的对象信息写入对象文件
            FileStream fileStream = new FileStream(path, FileMode.Create);
            // 定义序列化
            XmlDictionaryWriter binaryWriter = XmlDictionaryWriter.CreateBinaryWriter(fileStream);
            new DataContractSerializer(typeof(T)).WriteObject(binaryWriter, t);
            binaryWriter.Flush();
            fileStream.Close();
        }

        public T Read<T>(string path)
        {
            // FileMode.Open throws if the file is missing. The Max quotas lift the reader's
            // default size limits.
            FileStream fileStream = new FileStream(path, FileMode.Open);
            // 如果反序列化出来的类型不同或者字段不同，是需要出现异常的
            XmlDictionaryReader binaryReader = XmlDictionaryReader.CreateBinaryReader(fileStream, XmlDictionaryReaderQuotas.Max);
            T t = (T) new DataContractSerializer(typeof(T)).ReadObject(binaryReader);
            fileStream.Close();
            return t;
        }
    }
}
