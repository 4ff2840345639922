/*
 * Draws a LineRenderer through a list of Transforms and re-reads their world positions every
 * frame, so the line follows objects that move. Points start as the inspector list and can be
 * added or removed at runtime. positionCount is kept equal to the list length so Update stays
 * within range.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UtilityTools;

namespace MathStartNum
{
    /// <summary>
    /// 连线器
    /// </summary>
    [RequireComponent(typeof(LineRenderer))]
    public class LineRenderCreator : MonoBehaviour
    {
        private LineRenderer _lineRenderer;

        public LineRenderer LineRenderer
        {
            get { return _lineRenderer; }
        }

        public List<Transform> OriginalTrans;
        private List<Transform> _trans;

        private void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
            _trans = new List<Transform>();
            // Init clears the list first, so Awake always starts from exactly OriginalTrans.
            Init();
            _trans.AddRange(OriginalTrans);
            _lineRenderer.positionCount = _trans.Count;
        }

        public void Init()
        {
            _trans.Clear();
            _lineRenderer.positionCount = 0;
        }

        public void AddTrans(Transform trans)
        {
            if (_trans.Contains(trans))
            {
                // A duplicate is not added again; only its sibling order in the hierarchy changes,
                // and the line's point order stays the same.
                _trans.Find(transform1 => transform1 == trans).SetAsLastSibling();
                return;
            }

            _trans.Add(trans);
            _lineRenderer.positionCount++;
        }

        public void RemoveTrans(Transform trans)
        {
            if (_trans.Contains(trans))
            {
                _trans.Remove(trans);
                _lineRenderer.positionCount--;
            }
        }

        public void Show()
        {
            _lineRenderer.enabled = true;
        }

        public void Hide()
        {
            _lineRenderer.enabled = false;
        }

        private void Update()
        {
            for (int i = 0; i < _lineRenderer.positionCount; i++)
            {
                // A null entry, such as a destroyed transform, leaves that point at its previous
                // position.
                if (_trans[i] != null)
                {
                    _lineRenderer.SetPosition(i, _trans[i].position);
                }
            }
        }
    }
}
