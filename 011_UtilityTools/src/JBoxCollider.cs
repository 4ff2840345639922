/*
 * Saves and restores a BoxCollider's center and size as indexed snapshots. Save and Switch look
 * the collider up on this GameObject each time rather than caching it. Tween and CurveMover only
 * log the target description.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于BoxCollider的属性保存/切换
    /// 组件本身自带BoxCollider
    /// 所以从JBoxCollider中取名区分
    /// </summary>
    public class JBoxCollider:AbstractInformation<JBoxCollider.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 center;
            public Vector3 size;
        }
        public override void Save(int index)
        {
            // center and size are in the collider's own local space, so a snapshot still fits
            // after the object is moved or rotated.
            BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
            _list[index].center = boxCollider.center;
            _list[index].size = boxCollider.size;
        }

        public override void Switch(int index)
        {
            BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
            boxCollider.center = _list[index].center;
            boxCollider.size = _list[index].size;
        }

        public override void Tween(int index)
        {
            Debug.Log("尝试Tween到"+_list[index].desc+",如无效果,说明本组件暂不支持");
        }

        public override void CurveMover(int index)
        {
            Debug.Log("尝试CurveMover到"+_list[index].desc+",如无效果,说明本组件暂不支持");
        }
    }
}
