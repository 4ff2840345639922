/*
 * Saves and restores a UI RectTransform's layout for each index: anchors, pivot, anchored
 * position, size, offsetMax, local rotation and scale. Save and Switch call GetRectTransform to
 * cache the component, then copy each field between it and entry index. In Unity several of these
 * properties are different views of the same layout, so the order of writes in Switch decides
 * which value takes effect. Tween and CurveMover only log.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于矩形物体属性的保存/切换
    /// </summary>
    public sealed class RectTransformInfo : AbstractInformation<RectTransformInfo.Information>
    {
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector2 anchoredPosition;

            public Vector3 anchoredPosition3D;

            public Vector2 anchorMax;

            public Vector2 anchorMin;

            public Vector2 offsetMax;

            public Vector2 pivot;

            public Vector2 sizeDelta;

            public Vector3 localEulerAngles;
            public Vector3 localScale;
        }

        private RectTransform _rectTransform;
        public override void Save(int index)
        {
            GetRectTransform();
            _list[index].anchoredPosition = _rectTransform.anchoredPosition;
            // anchoredPosition3D repeats anchoredPosition in x and y and adds z, so both saved
            // fields normally hold the same x and y.
            _list[index].anchoredPosition3D = _rectTransform.anchoredPosition3D;
            _list[index].anchorMax = _rectTransform.anchorMax;
            _list[index].anchorMin = _rectTransform.anchorMin;
            _list[index].offsetMax = _rectTransform.offsetMax;
            _list[index].pivot = _rectTransform.pivot;
            _list[index].sizeDelta = _rectTransform.sizeDelta;
            _list[index].localEulerAngles = _rectTransform.localEulerAngles;
            _list[index].localScale = _rectTransform.localScale;
        }

        public override void Switch(int index)
        {
            GetRectTransform();
            // offsetMax is derived from the anchors, pivot, anchoredPosition and sizeDelta, so the
            // writes after it set the final edges. anchoredPosition3D, written after
            // anchoredPosition, decides x and y.
            _rectTransform.offsetMax = _list[index].offsetMax;
            _rectTransform.anchoredPosition = _list[index].anchoredPosition;
            _rectTransform.anchoredPosition3D = _list[index].anchoredPosition3D;
            _rectTransform.anchorMax = _list[index].anchorMax;
            _rectTransform.anchorMin = _list[index].anchorMin;
            _rectTransform.pivot = _list[index].pivot;
            _rectTransform.sizeDelta = _list[index].sizeDelta;
            _rectTransform.localEulerAngles = _list[index].localEulerAngles;
            _rectTransform.localScale = _list[index].localScale;
        }

        public override void Tween(int index)
        {
            Debug.Log("尝试Tween到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

        public override void CurveMover(int index)
        {
            Debug.Log("尝试CurveMover到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }
        private RectTransform GetRectTransform()
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }
}
