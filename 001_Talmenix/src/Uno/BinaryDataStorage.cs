/*
 * Stores the shared dictionary as one binary blob through BinaryUtility. A successful decode
 * replaces the whole in-memory dictionary. A decode that throws or yields null is logged and
 * reported as false, leaving current entries untouched so Load can try the next file.
 */
namespace Talmenix.Uno
{
    public class BinaryDataStorage : DictionaryBasedDataStorageProvider
    {
        protected override bool Deserialize(byte[] bytes)
        {
            System.Collections.Generic.Dictionary<string, object> dictionary = null;
            try
            {
                dictionary = BinaryUtility.DeserializeBinary<System.Collections.Generic.Dictionary<string, object>>(bytes);
            }
            catch (System.Exception ex)
            {
                ULog.Exception(ex);
            }
            bool result;
            if (dictionary == null)
            {
                result = false;
            }
            else
            {
                _dataDict = dictionary;
                result = true;
            }
            return result;
        }

        protected override byte[] Serialize()
        {
            return BinaryUtility.SerializeBinary(_dataDict);
        }
    }
}
