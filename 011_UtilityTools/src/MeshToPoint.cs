/*
 * Places marker objects on the vertices of a mesh whose UV coordinates fall inside configured
 * rectangles, and can order those markers by distance from a start point. CreatePoint clears the
 * markers in _pointList and reads the mesh from _road's MeshFilter. It filters vertices with
 * Scope, skips positions HasPosition already finds, and builds each marker through CreateObj.
 * ShowPoint toggles the stored markers, and Sort reorders _pointList with the generic bubble sort
 * using Compare, then renames and reorders the children to match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    public class MeshToPoint : MonoBehaviour
    {
        public enum PointType
        {
            Null,       // 不创建物体
            Cube,       // 立方体 
            Sphere,     // 球体
        }
        [Range(0, 10)]
        public float _scale = 1f;        //缩放点的大小

        [SerializeField]
        private PointType _pointType;   //创建物体的类型

        [SerializeField]
        private Transform _road;       //要创建的点集合路径

        //显示范围的 uv坐标，写的x轴大小 矩形宽width  y轴代表的是矩形高height,不是一定要写1，写个0.5相当于只显示一半
        [HideInInspector]
        public List<Rect> _scope = new List<Rect>();
        /// <summary>
        /// Holds the markers CreatePoint made; the next CreatePoint destroys them before building
        /// new ones.
        /// </summary>
        public List<Transform> _pointList = new List<Transform>();     //保存点集合
        /// <summary>
        /// When set, Scope accepts every UV, so every distinct vertex position gets a marker.
        /// </summary>
        public bool _noScopeLimit;               // 没有范围设置
        [HideInInspector]
        public bool _isShow = true;             // 点是否显示//UV坐标 //uv坐标系有几个像素被用到 ， 希望第几个像素显示 可以用一个矩形来写出来

        public Transform _startPoint;  // 点集合的起点,传进来的点集合必须是按顺序排序的

        /// <summary>
        /// 根据UV范围以及设置的物体创建点
        /// </summary>
        public void CreatePoint() {
            // DestroyImmediate also works outside play mode; entries already destroyed are skipped
            // by the null check.
            int count = _pointList.Count;
            for (int i = 0; i < count; i++)
            {
                if (_pointList[i])
                {
                    DestroyImmediate(_pointList[i].gameObject);
                }
            }
            _pointList.Clear();

            //为空默认最上层物体
            if (_road == null)
            {
                _road = this.transform;
            }

            // Reads sharedMesh, the mesh asset itself rather than a per-object copy; _road must
            // carry a MeshFilter.
            Mesh mesh = _road.GetComponent<MeshFilter>().sharedMesh;        // 获取网格
            Vector2[] uvArr = mesh.uv;                    // 网格的uv
            Debug.Log(uvArr.Length);
            Vector3[] vecArr = mesh.vertices;             // 顶点 
            Vector3[] normalArr = mesh.normals;          // 向量

            count = vecArr.Length;
            for (int i = 0; i < count; i++)
            {
                Debug.Log(uvArr[i]);
                if (Scope(uvArr[i]))
                {
                    Vector3 finalVec = _road.TransformPoint(vecArr[i]);
                    // Meshes split vertices along UV seams and hard edges, so one world position
                    // can appear several times; only the first gets a marker.
                    if (!HasPosition(finalVec))
                    {
                        Transform finalTransform = CreateObj(_pointType).transform;      // 创建物体
                        finalTransform.localScale *= _scale;
                        finalTransform.position = finalVec;
                        Vector3 normal = normalArr[i];
                        finalTransform.up = _road.TransformDirection(normal);
                        finalTransform.SetParent(transform);
                        finalTransform.gameObject.SetActive(_isShow);
                        _pointList.Add(finalTransform);
                        finalTransform.name = i + "-UVx-" + uvArr[i].x + "-UVy-" + uvArr[i].y;
                    }
                }
            }
        }
        /// <summary>
        /// 创建的方法
        /// </summary>
        /// <param name="pointType"></param>
        /// <returns></returns>
        public static GameObject CreateObj(PointType pointType = PointType.Sphere)
        {
 
             GameObject obj;
             if (pointType == PointType.Null)
             {
                 obj = new GameObject();
             }
             else
             {
                 // Maps the enum name onto UnityEngine.PrimitiveType, so Cube and Sphere yield
                 // those primitives; any other member name would also have to exist in
                 // PrimitiveType.
                 obj = GameObject.CreatePrimitive((PrimitiveType)Enum.Parse(typeof(PrimitiveType), pointType.ToString()));
             }

              return obj;

        }



        // vector2 因为网格是一个二维的，任意的一个网格都只能是一个y轴的高度
        private bool Scope(Vector2 vector2)
        {
            int sopeCount = _scope.Count;       // 范围个数

            // 通过检测当前网格的 uv坐标                
            for (int i = 0; i < sopeCount; i++)
            {
                Rect rect = _scope[i];
                // Bounds are inclusive: a rect (0, 0, 0.5, 1) accepts UV (0.5, 0.3) but rejects
                // (0.51, 0.3).
                if (vector2.x >= rect.x && vector2.x <= rect.x + rect.width && vector2.y >= rect.y && vector2.y <= rect.y + rect.height)
                {
                    return true;
                }
            }
            
            // Checked after the rectangles, so with no rectangles at all this flag alone decides.
            if (_noScopeLimit)
            {
                return true;
            }

            return false;
        }

        // 判断是否有位置相同的点
        private bool HasPosition(Vector3 position) {
            foreach (Transform _transform in _pointList)
            {
                if (Vector3.Distance(_transform.position, position) < 0.01f)
                {
                    return true;
                }
            }
            return false;
        }

        public void ShowPoint(bool show = true) {
            _isShow = show;
            int count = _pointList.Count;
            for (int i = 0; i < count; i++)
            {
                _pointList[i].gameObject.SetActive(_isShow);
            }
        }

        /// <summary>
        /// 给自动生成的点进行排序
        /// </summary>
        public void Sort()
        {
            if (_startPoint == null)
            {
                Debug.LogError( "路径开始点未赋值" );
                return;
            }
            // Orders markers by increasing distance from _startPoint.
            Sort<Transform>(_pointList, Compare);
            //重置所有索引编号
            for (int i = _pointList.Count - 1; i >= 0; i--)
            {
                _pointList[i].name = "" + i;
                _pointList[i].SetAsFirstSibling();
            }
        }

        // 通过功能的方式条件排序对比  判断传进来第一个的物体是不是在第一个位置 true 只能返回true 或 false  将三维的坐标转化为一维距离来作比较
        public bool Compare( Transform tf1, Transform tf2 )
        {
            // Returns true when tf1 is farther from _startPoint than tf2, which tells Sort to swap
            // them.
            if (Vector3.Distance(_startPoint.position, tf1.position) > Vector3.Distance(_startPoint.position, tf2.position))
            {
                return true;
            }
            return false;
        }

        // 通过泛型排序 当把预定方法传进来
        public static void Sort<T>(List<T> sortArray, Func<T, T, bool> compareMethod)
        {
            bool significance;
            // Bubble sort: repeats passes swapping adjacent pairs whenever compareMethod returns
            // true, until a pass swaps nothing; distances [3, 1, 2] become [1, 2, 3] in one pass,
            // then a clean pass ends it.
            do
            {
                significance=false;
                for(int i=0; i<sortArray.Count-1; i++){
                    if(compareMethod.Invoke(sortArray[i],sortArray[i+1])){ //调用方法 如果单个预方法进行检查
                        T tem=sortArray[i];
                        sortArray[i]=sortArray[i+1];
                        sortArray[i+1]=tem;
                        significance=true;
                    }
                }

            }while(significance);

        }

    }
}
