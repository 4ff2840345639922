/*
 * Stores world position and world Euler angles together for each index, so Switch restores a pose
 * that does not depend on the parent's transform. Tween and CurveMover only log the description.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    public sealed class PositionEulerAngles : AbstractInformation<PositionEulerAngles.Information>
    {
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 position;
            public Vector3 eulerAngles;
        }
        public override void Save(int index)
        {
            _list[index].position = transform.position;
            // eulerAngles reads back in the 0 to 360 range, so a saved value may differ in sign
            // from the one that was set while meaning the same rotation.
            _list[index].eulerAngles = transform.eulerAngles;
        }

        public override void Switch(int index)
        {
            transform.position = _list[index].position;
            transform.eulerAngles = _list[index].eulerAngles;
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
