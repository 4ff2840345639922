/*
 * Pairs a Unity AnimationCurve with a description, serializable so Unity can store it.
 */
using UnityEngine;

namespace UtilityTools.Project.Base
{
    [System.Serializable]
    public struct AnimationCurveData
    {
        public string Desc;
        public AnimationCurve AnimationCurve;
    }
}
