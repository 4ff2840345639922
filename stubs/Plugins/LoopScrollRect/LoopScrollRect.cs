// Stand-in for the LoopScrollRect plug-in (vertical list): of totalCount cells stacked top-down in content,
// only those in view exist; each is made from prefabSource (or reused) and told its index by the
// "ScrollCellIndex" message. Dragging moves the content and refills the view.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LoopScrollRect
{
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;
        public GameObject GetObject() => UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName));
    }

    public class LoopScrollRect : UIBehaviour, IDragHandler
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public RectTransform content;
        public int totalCount;

        readonly Dictionary<int, GameObject> cells = new Dictionary<int, GameObject>();
        readonly Stack<GameObject> pool = new Stack<GameObject>();
        float cellHeight;

        RectTransform Content
        {
            get
            {
                if (content == null)
                {
                    content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
                    content.SetParent(transform, false);
                }
                return content;
            }
        }
        float ViewHeight => ((RectTransform)transform).rect.height;

        public void RefillCells()
        {
            foreach (var i in new List<int>(cells.Keys)) Recycle(i);
            Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, 0);
            Fill();
        }

        /// <summary>
        /// A drag moves the content by the pointer delta, clamped to the list, with no inertia or
        /// elastic pull-back such as the plug-in's ScrollRect movement gives.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            float max = Math.Max(0, totalCount * cellHeight - ViewHeight);
            Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, Mathf.Clamp(Content.anchoredPosition.y + eventData.delta.y, 0, max));
            Fill();
        }

        void Recycle(int index)
        {
            cells[index].SetActive(false);
            pool.Push(cells[index]);
            cells.Remove(index);
        }

        void Fill()
        {
            if (totalCount > 0 && cellHeight <= 0 && !cells.ContainsKey(0)) cells[0] = Cell(0);
            float top = Content.anchoredPosition.y, bottom = top + ViewHeight;
            int first = cellHeight > 0 ? Math.Max(0, (int)(top / cellHeight)) : 0;
            int last = cellHeight > 0 ? Math.Min(totalCount - 1, (int)Math.Ceiling(bottom / cellHeight) - 1) : totalCount - 1;
            foreach (var i in new List<int>(cells.Keys)) if (i < first || i > last) Recycle(i);
            for (int i = first; i <= last; i++) if (!cells.ContainsKey(i)) cells[i] = Cell(i);
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, totalCount * cellHeight);
        }

        GameObject Cell(int index)
        {
            var go = pool.Count > 0 ? pool.Pop() : prefabSource.GetObject();
            go.SetActive(true);
            var rt = (RectTransform)go.transform;
            rt.SetParent(Content, false);
            // Every cell takes the first cell's height here, while the plug-in measures each cell,
            // so cells of other heights overlap or leave gaps in this stub.
            if (cellHeight <= 0) cellHeight = rt.rect.height;
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -index * cellHeight);
            go.SendMessage("ScrollCellIndex", index);
            return go;
        }
    }
}
