/*
 * Snapshots the settings of one component type on this object as named entries. Save copies the
 * live component into a stored instance of the same type, and Switch copies a stored instance back
 * onto the live component, both through GetCopyOf.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 通用组件信息管理组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    public class ComponentInfo<T> : AbstractInformation<ComponentInfo<T>.Information> where T : Component
    {
        [System.Serializable]
        public sealed class Information : InformationBase
        {
            public T Component;
        }

        public override void Save(int index)
        {
            // An entry from Add has no copy yet; it is kept on an inactive child of this object.
            if (_list[index].Component == null)
            {
                var holder = new GameObject(_list[index].desc);
                holder.SetActive(false);
                holder.transform.SetParent(transform, false);
                // The child is named after the entry's desc at this moment; renaming the entry
                // later does not rename the child. Entries made by Add still carry the default
                // desc here.
                _list[index].Component = holder.AddComponent<T>();
            }
            _list[index].Component.GetCopyOf(GetComponent<T>());
        }

        public override void Switch(int index)
        {
            GetComponent<T>().GetCopyOf(_list[index].Component);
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
