/*
 * Copies serialized key/value pairs into a static dictionary on Awake and answers lookups from it,
 * returning the supplied default for a missing key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Talmenix.Uno.AssetBundleManager
{
    public class KeyValueList : MonoBehaviour
    {

        [SerializeField]
        List<KeyValueItem> items;
        static Dictionary<string, string> dictionary;

        void Awake()
        {
            dictionary = new Dictionary<string, string>();
            foreach (var item in items)
            {
                dictionary[item.key] = item.value;
            }
        }

        public static string GetValue(string key, string defaultValue = "")
        {
            // If no instance has run Awake yet, instantiating the RequestDownload resource lets
            // its Awake fill the dictionary before the lookup.
            if (dictionary == null)
                Instantiate(Resources.Load("RequestDownload"));
            if (!dictionary.ContainsKey(key))
            {
                return defaultValue;
            }
            return dictionary[key];
        }

        [Serializable]
        class KeyValueItem
        {
            [SerializeField]
            internal string key;
            [SerializeField]
            internal string value;
        }
    }
}
