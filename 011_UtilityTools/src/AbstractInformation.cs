using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 抽象的信息组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class AbstractInformation<T> : CustomEditorBase where T : InformationBase, new()
    {
        /// <summary>
        /// Serialized flags with no reader in this class.
        /// </summary>
        [SerializeField] private bool _hasTween = false;
        [SerializeField] private bool _hasCurveMover = false;

        /// <summary>
        /// Public so the extension classes can search it by desc; it is hidden only in the
        /// inspector.
        /// </summary>
        [HideInInspector] public List<T> _list = new List<T>();

        /// <summary>
        /// 保存状态
        /// </summary>
        /// <param name="index">信息索引</param>
        public abstract void Save(int index);

        /// <summary>
        /// Switch到目标状态
        /// </summary>
        /// <param name="index">信息索引</param>
        public abstract void Switch(int index);

        /// <summary>
        /// 是否具有Tween接口
        /// </summary>
        /// <param name="index"></param>
        public abstract void Tween(int index);

        /// <summary>
        /// 是否具有CurveMover接口
        /// </summary>
        /// <param name="index"></param>
        public abstract void CurveMover(int index);

        /// <summary>
        /// 添加信息
        /// </summary>
        public virtual void Add()
        {
            // A new entry is appended first, then Save fills it from the current state at the last
            // index.
            _list.Add(new T());
            Save(_list.Count - 1);
        }

        /// <summary>
        /// 删除信息
        /// </summary>
        /// <param name="index">移除信息索引</param>
        public virtual void Delete(int index)
        {
            // Throws if the index is out of range; later entries shift down by one.
            _list.RemoveAt(index);
        }

        /// <summary>
        /// 直接设置到目标状态
        /// </summary>
        /// <param name="desc"></param>
        public virtual void Set(string desc)
        {
            // The first entry whose desc matches wins; duplicate descs after it can never be
            // reached by Set.
            int index = _list.FindIndex(n => n.desc == desc);
            // An unknown desc is ignored without any log.
            if (index != -1) Switch(index);
        }


        /// <summary>
        /// 具象化编辑器
        /// </summary>
        public override void Draw()
        {
        }
    }

    [System.Serializable]
    public class InformationBase
    {
        /// <summary>
        /// Each new entry starts with this default desc, so several Add calls give duplicates until
        /// renamed.
        /// </summary>
        public string desc = "初始";
    }
}
