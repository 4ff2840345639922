/*
 * Reports fixed platform flags: each property returns a constant, so IsAndroid is always true
 * while IsEditor and IsiOS are always false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UtilityTools
{
    public class Platform
    {
        public static bool IsAndroid
        {
            get { return true; }
        }

        public static bool IsEditor
        {
            get { return false; }
        }

        public static bool IsiOS
        {
            get { return false; }
        }
    }
}
