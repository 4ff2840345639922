/*
 * Captures a full local pose (position, Euler angles and scale) for each index and restores it
 * either at once or animated. Save and Switch copy the three vectors between transform and entry
 * index. Set applies a snapshot that is not in the list. Tween and CurveMover pass the entry to
 * LocalTransformInfoExtension with its default 0.2 s duration and OutQuad ease.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于localPosition、localEulerAngles、localScale的保存
    /// </summary>
    public class LocalTransformInfo : AbstractInformation<LocalTransformInfo.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 localPosition;
            public Vector3 localEulerAngles;
            public Vector3 localScale;
        }

        public override void Save(int index)
        {
            Transform t = transform;
            _list[index].localPosition = t.localPosition;
            _list[index].localEulerAngles = t.localEulerAngles; 
            _list[index].localScale = t.localScale; 
        }

        public override void Switch(int index)
        {
            Transform t = transform;
            t.localPosition = _list[index].localPosition;
            t.localEulerAngles = _list[index].localEulerAngles;
            t.localScale = _list[index].localScale;   
        }

        public override void Tween(int index)
        {
            // The entry is found again by its desc, so with duplicate descriptions the first match
            // is animated, which need not be this index.
            this.TweenTargetPosByDesc(_list[index].desc);
        }

        public override void CurveMover(int index)
        {
            this.CurveMoverTargetPosByInfo(_list[index]);
        }

        public void Set(LocalTransformInfo.Information information)
        {
            Transform t = transform;
            t.localPosition = information.localPosition;
            t.localEulerAngles = information.localEulerAngles;
            t.localScale = information.localScale;   
        }
    }
}
