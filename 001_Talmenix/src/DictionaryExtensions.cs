/*
 * Dictionary helpers for reading with a fallback value and for writing without first checking
 * whether the key exists.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class DictionaryExtensions {
        public static TVal Get<TKey, TVal>(this Dictionary<TKey, TVal> dict, TKey key, TVal defaultVal = default) {
            // A missing key is stored with defaultVal, so reading also grows the dictionary, and a
            // later Get returns that stored value rather than its own default.
            if (!dict.ContainsKey(key)) {
                dict.Add(key, defaultVal);
            }

            return dict[key];
        }

        public static void Set<TKey, TVal>(this Dictionary<TKey, TVal> dict, TKey key, TVal val) {
            if (dict.ContainsKey(key)) {
                dict[key] = val;
            }
            else {
                dict.Add(key, val);
            }
        }
    }
}
