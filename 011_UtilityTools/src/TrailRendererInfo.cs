/*
 * Saves and restores only a TrailRenderer's time, the number of seconds each trail point lasts,
 * for each index. The renderer is fetched with GetComponent on every call. Tween and CurveMover
 * only log the description.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于TrailRenderer属性保存/切换
    /// </summary>
    public class TrailRendererInfo : AbstractInformation<TrailRendererInfo.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public float time;
        }
        public override void Save(int index)
        {
            TrailRenderer component =  transform.GetComponent<TrailRenderer>();

            _list[index].time = component.time;

        }

        public override void Switch(int index)
        {
            // E.g. switching from a saved 1 to 0.5 makes each trail point last half as long, so
            // the trail gets shorter.
            transform.GetComponent<TrailRenderer>()
                .time = _list[index].time;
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
