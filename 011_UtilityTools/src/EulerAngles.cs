/*
 * Saves and restores this object's world-space Euler rotation as named entries; Tween and
 * CurveMover only log.
 */
using UnityEngine;

namespace UtilityTools
{
    public sealed class EulerAngles : AbstractInformation<EulerAngles.Information>
    {
        [System.Serializable]
        public sealed class Information : InformationBase
        {
            public Vector3 eulerAngles;
        }

        public override void Save(int index)
        {
            // This reads world rotation, not local, so an entry restores the same world
            // orientation even if the parent has turned since.
            _list[index].eulerAngles = transform.eulerAngles;
        }

        public override void Switch(int index)
        {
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
