using System.Linq;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// Clip lookups and events keyed "clip name + suffix" on an Animator's clips.
    /// </summary>
    public static class AnimatorExtension
    {
        private static AnimationClip FindClip(Animator animator, string clipName)
        {
            var controller = animator != null ? animator.runtimeAnimatorController : null;
            return controller == null ? null : controller.animationClips.FirstOrDefault(c => c.name == clipName);
        }

        public static AnimationClip GetClip(this GameObject obj, string clipName)
        {
            return FindClip(obj.GetComponent<Animator>(), clipName);
        }

        public static float GetAnimationLenghtByName(this Animator animator, string clipName)
        {
            var clip = FindClip(animator, clipName);
            return clip == null ? 0 : clip.length;
        }

        /// <summary>
        /// Adds an event at time that calls functionName with the key clipName + stringParameter;
        /// an event with the same function and key is added once.
        /// </summary>
        public static AnimationEvent AddAnimationEvent(this GameObject obj, string clipName, string functionName, float time, string stringParameter)
        {
            var animationEvent = new AnimationEvent { functionName = functionName, time = time, stringParameter = clipName + stringParameter };
            var clip = obj.GetClip(clipName);
            if (clip == null)
            {
                DebugBuild.LogError("没有找到动画" + clipName);
            }
            else if (!clip.events.Any(e => e.functionName == functionName && e.stringParameter == animationEvent.stringParameter))
            {
                clip.AddEvent(animationEvent);
            }
            return animationEvent;
        }

        /// <summary>
        /// Removes the events with this key from the clip.
        /// </summary>
        public static void UnSubscription(this AnimationClip clip, string stringParameter)
        {
            if (clip != null) clip.events = clip.events.Where(e => e.stringParameter != stringParameter).ToArray();
        }

        /// <summary>
        /// Removes every keyed event (key starting with the clip name) from the clip.
        /// </summary>
        public static void UnSubscription(this AnimationClip clip)
        {
            if (clip != null) clip.events = clip.events.Where(e => e.stringParameter == null || !e.stringParameter.StartsWith(clip.name)).ToArray();
        }
    }
}
