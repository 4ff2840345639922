/*
 * Keeps indexed snapshots of this Transform's world-space position. Save copies transform.position
 * into entry index, and Switch writes it back, so the object returns to the same spot in the scene
 * even if its parent has moved since. Tween and CurveMover only log.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于position中的position保存
    /// </summary>
    public sealed class Position : AbstractInformation<Position.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 position;
        }

        public override void Save(int index)
        {
            _list[index].position = transform.position;
        }

        public override void Switch(int index)
        {
            transform.position = _list[index].position;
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
