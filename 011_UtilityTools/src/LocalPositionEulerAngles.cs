/*
 * Stores local position and local Euler angles together, so one index restores both parts of a
 * pose. Save and Switch keep transform in a local and copy the two vectors between it and entry
 * index. Tween and CurveMover only log the description.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于localpositionEulerAngle
    /// </summary>
    public sealed class LocalPositionEulerAngles : AbstractInformation<LocalPositionEulerAngles.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 localPosition;
            public Vector3 localEulerAngles;
        }

        public override void Save(int index)
        {
            Transform t = transform;
            _list[index].localPosition = t.localPosition;
            _list[index].localEulerAngles = t.localEulerAngles;
        }

        public override void Switch(int index)
        {
            Transform t = transform;
            // Position and rotation are separate Transform properties, so writing them in either
            // order gives the same pose.
            t.localPosition = _list[index].localPosition;
            t.localEulerAngles = _list[index].localEulerAngles;
        }
        
        public override void Tween(int index)
        {
            Debug.Log("尝试Tween到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

        public override void CurveMover(int index)
        {
            Debug.Log("尝试CurveMover到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

    }
}
