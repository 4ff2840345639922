/*
 * Stores settings as JSON text, keeping each value in the shared dictionary wrapped in a
 * BBJsonObject. SetValue wraps a value before handing it to the base, and GetObject unwraps it
 * with To<T>. BBJson turns the whole dictionary to and from UTF-8 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Talmenix.Uno
{
    public class JsonDataStorage : DictionaryBasedDataStorageProvider
    {
        protected override bool Deserialize(byte[] bytes)
        {
            IDictionary<string, BBJsonObject> dictionary = null;
            try
            {
                string json = Encoding.UTF8.GetString(bytes);
                if (string.IsNullOrEmpty(json))
                {
                    return false;
                }
                dictionary = BBJson.Deserialize(json).AsDictionary();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                // A parse failure leaves the dictionary as it was, because merging starts only
                // after parsing succeeds.
                return false;
            }
            // Merges onto existing entries; a loaded key replaces the one in memory.
            foreach (string key in dictionary.Keys)
            {
                _dataDict[key] = dictionary[key];
            }
            return true;
        }

        public override T GetObject<T>(string key, T defaultValue = default(T))
        {
            T result;
            if (_dataDict.ContainsKey(key))
            {
                // Each entry is expected to be a BBJsonObject, as is the case for values set
                // through SetValue and for values loaded by Deserialize.
                result = (_dataDict[key] as BBJsonObject).To<T>();
            }
            else
            {
                result = defaultValue;
            }
            return result;
        }

        public override void SetValue<T>(string key, T val)
        {
            base.SetValue(key, new BBJsonObject(val));
        }

        protected override byte[] Serialize()
        {
            string str;
            try
            {
                str = BBJson.Serialize(_dataDict);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
                // This null result is passed on unchanged to the persistence object's Save call.
                return null;
            }
            return new UTF8Encoding(false).GetBytes(str);
        }
    }
}
