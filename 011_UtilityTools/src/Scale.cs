/*
 * Keeps indexed snapshots of the local scale. Save copies transform.localScale into entry index,
 * and Switch writes it back at once. The field is named scale but always holds localScale, so its
 * values are relative to the parent. Tween and CurveMover only log.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于Scale的属性保存/切换
    /// </summary>
    public sealed class Scale : AbstractInformation<Scale.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 scale;
        }

        public override void Save(int index)
        {
            _list[index].scale = transform.localScale;
        }

        public override void Switch(int index)
        {
            transform.localScale = _list[index].scale;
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
