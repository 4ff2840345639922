using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UtilityTools
{
    public static class ListExtension
    {
        /// <summary>
        /// Up to count different random items of the list that are not in exclude.
        /// </summary>
        public static T[] MultiRange<T>(this List<T> list, int count, T[] exclude)
        {
            var pool = list.Where(item => !exclude.Contains(item)).Distinct().ToList();
            var result = new List<T>();
            while (result.Count < count && pool.Count > 0)
            {
                int index = Random.Range(0, pool.Count);
                result.Add(pool[index]);
                pool.RemoveAt(index);
            }
            return result.ToArray();
        }
    }
}
