/*
 * Data classes that group Unity animation events under a clip name, with each event carrying a
 * count and an optional string callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    [Serializable]
    class ClipAnimationEvent
    {
        public ClipAnimationEvent(string clipName)
        {
            ClipName = clipName;
            // The list starts empty, so callers can append events straight away without checking
            // for null.
            AnimationEvents = new List<ClipAnimationEventBase>();
        }
        public string ClipName;
        public List<ClipAnimationEventBase> AnimationEvents;
    }
    [Serializable]
    class ClipAnimationEventBase
    {
        public AnimationEvent AnimationEvent;
        public int Times = 0;
        public Action<string> StringAction = default;
    }
}
