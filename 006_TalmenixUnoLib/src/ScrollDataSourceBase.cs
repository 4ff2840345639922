/*
 * Abstract asset that gives a scroll panel its item count, item size, item template and per-index
 * item filling.
 */
using UnityEngine;

namespace Talmenix.Uno.Lib
{
    /// <summary>
    /// ScrollPanle 数据源基类
    /// </summary>
    public abstract class ScrollDataSourceBase : ScriptableObject
    {
        public abstract int DataLength { get; }
        public float itemSize;
        public GameObject templatePrefab;

        public abstract void SetData(GameObject scrollItem, int index);
    }
}
