/*
 * Keeps indexed snapshots of this Transform's local Euler angles. Save reads
 * transform.localEulerAngles into entry index, and Switch writes it back and replaces the rotation
 * at once.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于EulerAngles的属性保存/切换
    /// </summary>
    public sealed class LocalEulerAngles : AbstractInformation<LocalEulerAngles.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 localEulerAngles;
        }

        public override void Save(int index)
        {
            // Unity reads these angles back in the 0 to 360 range, so a rotation set as -90 is
            // saved as 270; both mean the same rotation.
            _list[index].localEulerAngles = transform.localEulerAngles;
        }

        public override void Switch(int index)
        {
            transform.localEulerAngles = _list[index].localEulerAngles;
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
