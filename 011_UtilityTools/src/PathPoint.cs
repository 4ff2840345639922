/*
 * Keeps an ordered list of path points that are the children of this object. Sort rebuilds the
 * list from all children, chains them nearest-first from _startPoint, renames them by index and
 * reorders the siblings to match. Repair fills the gaps between consecutive listed points with
 * sphere points about _dis apart, then sorts again. Repair walks _points in its current order, so
 * Sort should run first. ShowPoint activates or deactivates every listed point.
 */
using System.Collections.Generic;
using UnityEngine;


namespace UtilityTools
{
    public class PathPoint : MonoBehaviour
    {
        [Header("排序开始点")]
        public Transform _startPoint;

        [Header("补全间隔")]
        public float _dis = 1.5f;

        [Header("补全点的颜色")]
        public Color color = Color.red;

        /// <summary>
        /// Filled by Sort from the child transforms.
        /// </summary>
        [HideInInspector]
        public List<Transform> _points;

        [HideInInspector]
        public bool _isShow = true;


        /// <summary>
        /// 重排序
        /// </summary>
        public void Sort()
        {
            if (_startPoint == null)
            {
                Debug.LogError("路径开始点未赋值");
                return;
            }

            // The list is rebuilt from the children, so points created by Repair are included
            // because they are parented here.
            _points.Clear();
            int count = transform.childCount;
            for (int i = 0; i < count; i++)
            {
                _points.Add(transform.GetChild(i));
            }

            List<Transform> _tempPoints = new List<Transform>();
            float nearestDistance = 0;
            Transform reference = _startPoint;
            while (_points.Count > 0)
            {
                count = _points.Count;

                Transform _temp = _points[0];
                // Ties keep the earlier child, since only a strictly shorter distance replaces it.
                nearestDistance = Vector3.Distance(reference.position, _temp.position);
                for (int i = 1; i < count; i++)
                {
                    if (Vector3.Distance(reference.position, _points[i].position) < nearestDistance)
                    {
                        nearestDistance = Vector3.Distance(reference.position, _points[i].position);
                        _temp = _points[i];
                    }
                }

                // Each chosen point becomes the new reference, so the order chains nearest to
                // nearest; _startPoint itself stays, so a later Sort starts from it again.
                reference = _temp;
                _tempPoints.Add(_temp);
                _points.Remove(_temp);
            }

            _points.AddRange(_tempPoints);

            count = _points.Count;
            // Walking backwards moves each point to first sibling in turn, so point 0 ends as the
            // first sibling and sibling order matches list order.
            for (int i = count - 1; i >= 0; i--)
            {
                _points[i].name = i.ToString();
                _points[i].SetAsFirstSibling();
            }
        }

        /// <summary>
        /// 补全方法
        /// </summary>
        public void Repair()
        {
            int count = _points.Count;
            int segmentCount = 0;
            Vector3 newPosition, newUp;
            GameObject sphere;
            List<Transform> _tempPoints = new List<Transform>();
            float lerp;
            for (int countTemp = 0; countTemp < count - 1; countTemp++)
            {
                // A 5-unit gap with _dis 1.5 gives 3.33, rounded to 3 segments, so spheres go at
                // 1/3 and 2/3. A gap under 0.75 rounds to 0 and adds none.
                segmentCount = Mathf.RoundToInt(Vector3.Distance(_points[countTemp].position, _points[countTemp + 1].position) / _dis);
                lerp = 1f / segmentCount;
                for (int i = 1; i < segmentCount; i++)
                {
                    newPosition = Vector3.Lerp(_points[countTemp].position, _points[countTemp + 1].position, lerp * i);
                    // Each sphere's up vector blends the two points' up vectors by the same
                    // fraction.
                    newUp = Vector3.Lerp(_points[countTemp].up, _points[countTemp + 1].up, lerp * i);
                    sphere = MeshToPoint.CreateObj(MeshToPoint.PointType.Sphere);
                    sphere.transform.SetParent(transform);
                    sphere.transform.position = newPosition;
                    sphere.transform.up = newUp;
                    sphere.GetComponent<MeshRenderer>().material.color = color;
                    _tempPoints.Add(sphere.transform);
                }
            }
            _points.AddRange(_tempPoints);

            // Sorting again gives the new spheres their place in the list and their index names.
            Sort();
        }

        /// <summary>
        /// 显示或隐藏路径点
        /// </summary>
        /// <param name="show"></param>
        public void ShowPoint(bool show)
        {
            _isShow = show;
            int count = _points.Count;
            for (int i = 0; i < count; i++)
            {
                _points[i].gameObject.SetActive(show);
            }
        }
    }
}
