/*
 * Asset that holds a list of animation curve entries, which ConfigManager searches by description.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class AnimationCurveDataConfig : ScriptableObject
    {
        public List<AnimationCurveData> AnimationCurveDatas;
    }
}
