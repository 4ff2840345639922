/*
 * Finds Position snapshots by desc and reads or applies them. The obsolete Transform overloads
 * look up the component and return null without logging on a miss. The Position overloads use a
 * private lookup that logs an error first.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    public static class PositionExtension
    {
        [Obsolete("Use Position Parameter")]
        public static Position.Information GetPositionInformation(this Transform tf, string desc)
        {
            return tf.GetComponent<Position>()._list.Find(n => n.desc == desc);
        }
        [Obsolete("Use Position Parameter")]
        public static Vector3 GetPosition(this Transform tf, string desc)
        {
            return GetPositionInformation(tf, desc).position;
        }
        [Obsolete("Use Position Parameter")]
        public static void SetPosition(this Transform tf, string desc)
        {
            tf.GetComponent<Position>().Set(desc);
        }

        private static Position.Information GetPositionInformation(this Position position, string desc)
        {
            // The first matching desc wins. On a miss, GetPosition still reads from the null
            // result and throws.
            Position.Information t = position._list.Find(n => n.desc == desc);
            if (t == null)
            {
                Debug.LogError(position+"不存在描述"+desc+"，请检查");
            }
            return t;
        }
        public static Vector3 GetPosition(this Position position, string desc)
        {
            return GetPositionInformation(position, desc).position;
        }

        public static void SetPosition(this Position position, string desc)
        {
            position.Set(desc);
        }
    }
}
