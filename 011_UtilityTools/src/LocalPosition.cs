/*
 * Keeps indexed snapshots of this Transform's localPosition, which is measured from the parent.
 * Save copies it into entry index, and Switch puts it back at once. Tween and CurveMover here only
 * log; moves by desc are offered by LocalPositionExtension.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于position中的localPosition保存
    /// </summary>
    public sealed class LocalPosition : AbstractInformation<LocalPosition.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 localPosition;
        }

        public override void Save(int index)
        {
            _list[index].localPosition = transform.localPosition;
        }

        public override void Switch(int index)
        {
            transform.localPosition = _list[index].localPosition;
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
