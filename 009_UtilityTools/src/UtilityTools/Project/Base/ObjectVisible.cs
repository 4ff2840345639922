/*
 * Copies Unity's renderer visibility callbacks into IsVisible and passes each new state, true or
 * false, to the single ObjectBecameVisible action.
 */
using System;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class ObjectVisible : MonoBehaviour
    {
        // 摄像机看到瞬间调用一次
        public Action<bool> ObjectBecameVisible;
        public bool IsVisible;

        void OnBecameVisible()
        {
            IsVisible = true;
            ObjectBecameVisible?.Invoke(IsVisible);
        }

        // 摄像机看完瞬间调用一次
        void OnBecameInvisible()
        {
            IsVisible = false;
            ObjectBecameVisible?.Invoke(IsVisible);
        }
    }
}
