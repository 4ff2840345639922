/*
 * Stores and restores a RectTransform's anchored position as named entries: Save reads the current
 * position into an entry and Switch writes an entry back. Tween and CurveMover only log a message.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// RectTransform 信息管理组件
    /// </summary>
    public sealed class AnchoredPosition : AbstractInformation<AnchoredPosition.Information>
    {
        [System.Serializable]
        public sealed class Information : InformationBase
        {
            /// <summary>
            /// anchoredPosition is a Vector2, so after Save the z component of this field is always
            /// 0.
            /// </summary>
            public Vector3 anchoredPosition = new Vector3();
        }

        public override void Save(int index)
        {
            _list[index].anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
        }

        public override void Switch(int index)
        {
            GetComponent<RectTransform>().anchoredPosition = _list[index].anchoredPosition;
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
