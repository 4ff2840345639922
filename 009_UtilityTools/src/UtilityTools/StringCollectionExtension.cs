using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    public static class StringCollectionExtension
    {
        /// <summary>
        /// The text one character (text element) at a time.
        /// </summary>
        public static IEnumerable<string> ToStrings(this string text)
        {
            var elements = System.Globalization.StringInfo.GetTextElementEnumerator(text);
            while (elements.MoveNext()) yield return elements.GetTextElement();
        }

        public static T GetRandom<T>(this T[] array)
        {
            return array[Random.Range(0, array.Length)];
        }

        /// <summary>
        /// Takes a random item out of the list and returns it.
        /// </summary>
        public static T GetRandomRemove<T>(this List<T> list)
        {
            int index = Random.Range(0, list.Count);
            var item = list[index];
            list.RemoveAt(index);
            return item;
        }
    }
}
