/*
 * Reads and writes the bundle framework's JSON with one shared set of options, so a file the
 * writer makes reads back under the same field and enum rules. ReadFromFile checks that the file
 * exists, then hands its bytes to ReadFromBytes, which replaces the caller's data only when
 * parsing gives a non-null result. The writer creates the target folder first.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// Reads the bundle framework's JSON files (public fields by name, enums by name); on a missing
    /// or broken file the data is left as it was and false comes back.
    /// </summary>
    public static class AssetBundleJsonReader
    {
        /// <summary>
        /// Shared with AssetBundleJsonWriter, so both sides handle public fields and enum names the
        /// same way.
        /// </summary>
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public static bool ReadFromFile<T>(ref T data, string file)
        {
            return File.Exists(file) && ReadFromBytes(ref data, File.ReadAllBytes(file));
        }

        public static bool ReadFromBytes<T>(ref T data, byte[] bytes)
        {
            try
            {
                var read = JsonSerializer.Deserialize<T>(bytes, Options);
                // A JSON literal null deserializes to null; data then keeps its old value and
                // false comes back.
                if (read == null) return false;
                data = read;
                return true;
            }
            catch (JsonException e)
            {
                // Only JsonException is caught here.
                ULog.Error("AssetBundleJsonReader: ", e.Message);
                return false;
            }
        }
    }

    public static class AssetBundleJsonWriter
    {
        public static bool WriteToFile(object data, string file)
        {
            try
            {
                // GetFullPath gives a bare name such as "a.cfg" a directory, so GetDirectoryName
                // does not come back empty for CreateDirectory.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                File.WriteAllText(file, JsonSerializer.Serialize(data, data.GetType(), AssetBundleJsonReader.Options));
                return true;
            }
            catch (IOException e)
            {
                ULog.Error("AssetBundleJsonWriter: ", e.Message);
                return false;
            }
        }
    }
}
