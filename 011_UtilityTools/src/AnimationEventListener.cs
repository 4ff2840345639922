/*
 * Lets code attach callbacks to points in an Animator's clips at runtime. Each static Add method
 * adds a clip event that targets DoStringAction, and records the callback on an
 * AnimationEventListener component that is created on the GameObject if it is absent. The
 * component keeps one ClipAnimationEvent per clip name, each holding ClipAnimationEventBase
 * entries keyed by the event's string parameter. When the animation fires the event,
 * DoStringAction finds the entry by that parameter and hands the callback the parameter without
 * its clip-name prefix. It then counts down the remaining uses, unsubscribing and removing the
 * entry once the count reaches zero, and OnDestroy unsubscribes every clip still tracked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 动画事件监听
    /// 使用
    /// using UtilityTools;
    /// AnimationEventListener.AddStartEvent
    /// AnimationEventListener.AddEndEvent
    /// AnimationEventListener.AddEvent
    /// </summary>
    public class AnimationEventListener : MonoBehaviour
    {
        [SerializeField]
        private List<ClipAnimationEvent> _clipAnimationEvents = new List<ClipAnimationEvent>();
        
        /// <summary>
        /// Clip events are dispatched by function name, so this value must stay equal to the name
        /// of the private DoStringAction method below; renaming either one stops every callback
        /// from firing.
        /// </summary>
        private static string _doStringActionName = "DoStringAction";

        #region Public
        /// <summary>
        /// Fires at time 0, the start of the clip; a negative times, the default, keeps the
        /// callback for every firing, while a positive count removes it after that many firings.
        /// </summary>
        public static AnimationEventListener AddStartEvent(GameObject obj, string clipName, Action action, int times = -1)
        {
            return AddEvent(obj, clipName, 0, action, times);
        }
        
        public static AnimationEventListener AddEndEvent(GameObject obj, string clipName, Action action, int times = -1)
        {
            // The end point is the clip length reported for clipName by the Animator's
            // GetAnimationLenghtByName extension, so obj needs an Animator component.
            return AddEvent(obj, clipName, obj.GetComponent<Animator>().GetAnimationLenghtByName(clipName), action, times);
        }
        
        public static AnimationEventListener AddEvent(GameObject obj, string clipName, float time, Action action, int times = -1)
        {
            // No string parameter is supplied here; whatever stringParameter the returned event
            // carries is the key GetListener files the entry under.
            var animationEvent = obj.AddAnimationEvent(clipName, _doStringActionName, time, null);
            var animationEventListener = GetListener(obj, clipName, animationEvent, times, out var clipAnimationEventBase);
            // The parameterless action is wrapped so it fits the same string-taking slot, ignoring
            // the string DoStringAction passes in.
            clipAnimationEventBase.StringAction = s => { action?.Invoke(); };

            return animationEventListener;
        }
        
        public static AnimationEventListener AddStartEvent(GameObject obj, string clipName, Action<string> action, string stringParameter, int times = -1)
        {
            return AddEvent(obj, clipName, 0, action, stringParameter, times);
        }
        
        public static AnimationEventListener AddEndEvent(GameObject obj, string clipName, Action<string> action, string stringParameter, int times = -1)
        {
            return AddEvent(obj, clipName, obj.GetComponent<Animator>().GetAnimationLenghtByName(clipName), action, stringParameter, times);
        }
        
        public static AnimationEventListener AddEvent(GameObject obj, string clipName, float time, Action<string> action, string stringParameter, int times = -1)
        {
            var animationEvent = obj.AddAnimationEvent(clipName, _doStringActionName, time, stringParameter);
            var animationEventListener = GetListener(obj, clipName, animationEvent, times, out var clipAnimationEventBase);
            // Registering again with the same clip and string parameter reuses the existing entry
            // in GetListener, so this replaces the earlier callback instead of adding a second
            // one.
            clipAnimationEventBase.StringAction = action;

            return animationEventListener;
        }
        #endregion

        private void DoStringAction(string stringParameter)
        {
            // indexClipEvent returns the position of the clip group holding the match, used below
            // both to read its clip name and to remove the group.
            var clipAnimationEvent = GetClipAnimationEvent(stringParameter, out var indexClipEvent);
            if (clipAnimationEvent != null)
            {
                var clipEvent = _clipAnimationEvents[indexClipEvent];

                // The callback gets only the part after the clip name: with clip "Run" and key
                // "RunStep" it receives "Step", and a key equal to "Run" gives an empty string.
                if (clipEvent.ClipName == stringParameter)
                {
                    stringParameter = string.Empty;
                }
                else
                {
                    stringParameter = stringParameter.Substring(clipEvent.ClipName.Length);
                }
                
                clipAnimationEvent.StringAction?.Invoke(stringParameter);

                // Only positive counts are decremented; zero or a negative count (the default -1)
                // is never changed, so such entries stay registered until OnDestroy.
                if (clipAnimationEvent.Times > 0)
                {
                    clipAnimationEvent.Times--;
                    if (clipAnimationEvent.Times == 0)
                    {
                        // The clip event is unsubscribed first using the stored key, then the
                        // entry is dropped, and the clip group is removed only once it has no
                        // entries left, so no empty group remains.
                        UnSubscription(clipEvent.ClipName, clipAnimationEvent.AnimationEvent.stringParameter);
                        clipEvent.AnimationEvents.Remove(clipAnimationEvent);
                        if (clipEvent.AnimationEvents.Count == 0)
                        {
                            _clipAnimationEvents.RemoveAt(indexClipEvent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search over all clip groups, returning the first entry whose stored string
        /// parameter equals the argument, so an earlier clip wins if keys repeat. With no match it
        /// returns null and indexClipEvent ends equal to the list count.
        /// </summary>
        private ClipAnimationEventBase GetClipAnimationEvent(string stringParameter, out int indexClipEvent)
        {
            indexClipEvent = 0;
            while (indexClipEvent < _clipAnimationEvents.Count)
            {
                for (var i = 0; i < _clipAnimationEvents[indexClipEvent].AnimationEvents.Count; i++)
                {
                    if (_clipAnimationEvents[indexClipEvent].AnimationEvents[i].AnimationEvent.stringParameter == stringParameter)
                    {
                        return _clipAnimationEvents[indexClipEvent].AnimationEvents[i];
                    }
                }
                indexClipEvent++;
            }

            return null;
        }

        /// <summary>
        /// Finds or creates, in order, the listener component on obj, the group for clipName and
        /// the entry keyed by the new event's string parameter, then overwrites that entry's event
        /// copy and Times; callers set StringAction afterwards.
        /// </summary>
        private static AnimationEventListener GetListener(GameObject obj, string clipName, AnimationEvent animationEvent, int times, out ClipAnimationEventBase clipAnimationEventBase)
        {
            var animationEventListener = obj.GetComponent<AnimationEventListener>();
            if (animationEventListener == null)
            {
                animationEventListener = obj.AddComponent<AnimationEventListener>();
            }

            var indexClipEvent = animationEventListener._clipAnimationEvents.FindIndex(n => n.ClipName == clipName);
            if (indexClipEvent == -1)
            {
                animationEventListener._clipAnimationEvents.Add(new ClipAnimationEvent(clipName));
                indexClipEvent = animationEventListener._clipAnimationEvents.Count - 1;
            }

            var indexEvent = animationEventListener._clipAnimationEvents[indexClipEvent].AnimationEvents.FindIndex(curEvent => curEvent.AnimationEvent.stringParameter == animationEvent.stringParameter);
            if (indexEvent == -1)
            {
                clipAnimationEventBase = new ClipAnimationEventBase();
                animationEventListener._clipAnimationEvents[indexClipEvent].AnimationEvents.Add(clipAnimationEventBase);
                indexEvent = animationEventListener._clipAnimationEvents[indexClipEvent].AnimationEvents.Count - 1;
            }

            clipAnimationEventBase = animationEventListener._clipAnimationEvents[indexClipEvent].AnimationEvents[indexEvent];
            // The entry keeps its own AnimationEvent holding just the function name, string
            // parameter and time; stringParameter here is the lookup key for later firings.
            clipAnimationEventBase.AnimationEvent = new AnimationEvent()
            {
                functionName = animationEvent.functionName,
                stringParameter = animationEvent.stringParameter,
                time = animationEvent.time
            };
            clipAnimationEventBase.Times = times;

            return animationEventListener;
        }
        
        /// <summary>
        /// 开启只执行一次stringParameter事件监听
        /// </summary>
        /// <param name="clipName">动画剪辑节点名</param>
        /// <param name="stringParameter">动画事件帧中的函数字符串</param>
        /// <param name="times">执行</param>
        public void Once(string clipName, string stringParameter, int times)
        {
            // A string that already starts with the clip name is used as is. Otherwise the clip
            // name is prepended to match the stored key.
            if (!stringParameter.StartsWith(clipName))
            {
                stringParameter = clipName + stringParameter;
            }
            
            var clipAnimationEvent = GetClipAnimationEvent(stringParameter, out _);
            if (clipAnimationEvent != null)
            {
                // A count of 1 lets the next firing run the callback once more and then remove it
                // through the countdown in DoStringAction.
                clipAnimationEvent.Times = 1;
            }
        }

        private void UnSubscription(string clipName, string stringParameter)
        {
            // Looks up the named clip on this GameObject and passes the stored key to the clip's
            // UnSubscription extension.
            gameObject.GetClip(clipName).UnSubscription(stringParameter);
        }

        private void OnDestroy()
        {
            // Every group still in the list gets UnSubscription called on its clip with no key,
            // whatever its remaining counts.
            foreach (var clipEvent in _clipAnimationEvents)
            {
                var animationClip = gameObject.GetClip(clipEvent.ClipName);
                animationClip.UnSubscription();
            }
        }
    }
}
