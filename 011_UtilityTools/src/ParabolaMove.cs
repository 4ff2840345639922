using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 抛物线移动
    /// 只适用于在同一平面移动
    /// </summary>
    public class ParabolaMove : MonoBehaviour
    {
        private float _time = 3;
        private float _g = -10;
        private Transform _transform;
        private Vector3 _speed;
        private Vector3 _gravity;
        private System.Action<ParabolaMove> _moveComplete;
        private float _totalTime;
        private Space _space;
        private bool _arrive;

        /// <param name="targetPoint"></param>
        /// <param name="time"></param>
        /// <param name="complete"></param>
        /// <param name="space">Self:以物体自身为坐标系，在自身正上方飞行，不太好控制
        /// World:以世界坐标为坐标系</param>
        /// <param name="g"></param>
        public void StartMove(Vector3 targetPoint, float time, System.Action<ParabolaMove> complete, Space space = Space.World, float g = -10)
        {
            _transform = transform;
            _time = time;
            _moveComplete = complete;
            _space = space;
            _g = g;

            Vector3 point1 = _transform.position;
            if (_space == Space.Self)
            {
                point1 = _transform.localPosition;
            }
            _speed = GetSpeed(point1, targetPoint, _time, _g);
            _gravity = Vector3.zero;
            _totalTime = 0;
            _arrive = false;
        }

        // Update is called once per frame
        void Update()
        {
            // Idle before StartMove and after arrival, so complete fires once.
            if (_transform == null || _arrive) return;
            float deltaTime = Time.deltaTime;
            // Clamp the last step so the summed time lands exactly on _time and motion stops at
            // the target time.
            if (_totalTime + deltaTime >= _time)
            {
                deltaTime = _time - _totalTime;
                _arrive = true;
            }

            _totalTime += deltaTime;
            // Vertical velocity from gravity grows with elapsed time and is added on top of the
            // constant launch speed; taken at the middle of the step, so the path ends on target.
            _gravity.y = _g * (_totalTime - deltaTime / 2);
            // The launch speed was computed from positions in _space and is applied in _space.
            _transform.Translate(_speed * deltaTime, _space);
            _transform.Translate(_gravity * deltaTime, _space);

            if (_arrive && _moveComplete != null)
            {
                _moveComplete(this);
            }
        }

        /// <summary>
        /// 计算在point1、point2上抛物线的平均初速度
        /// 由 y = v * time + 0.5 * g * time * time的上下算出
        /// </summary>
        /// <param name="point1">起始点</param>
        /// <param name="point2">结束点</param>
        /// <param name="time">秒数，每秒的初速度可以理解为在平均速度之下加减重力加速度g</param>
        /// <param name="g">重力加速度，值一般为负数，单位：每平方秒</param>
        public static Vector3 GetSpeed(Vector3 point1, Vector3 point2, float time, float g)
        {
            return new Vector3((point2.x - point1.x) / time, (point2.y - point1.y) / time - 0.5f * g * time, (point2.z - point1.z) / time);
        }

        /// <summary>
        /// 计算抛物线路径
        /// </summary>
        /// <param name="point1">起点</param>
        /// <param name="point2">终点</param>
        /// <param name="deltaTime">时间间隔，如果是0.005f，表示每0.005f秒，计算一次</param>
        /// <param name="pointNum">点数</param>
        /// <param name="g">重力加速度</param>
        public List<Vector3> GetPath(Vector3 point1, Vector3 point2, float deltaTime, int pointNum, float g = -10)
        {
            List<Vector3> path = new List<Vector3>();
            // The speed is solved for a 1-second flight, so the path reaches point2 only when
            // pointNum*deltaTime is about 1, for example 200*0.005.
            Vector3 speed = GetSpeed(point1, point2, 1f, g);
            Vector3 gravity = Vector3.zero;
            float time = 0;
            Vector3 pos = point1;
            // The start point is included, so the list holds pointNum+1 points.
            path.Add(pos);
            for (int i = 0; i < pointNum; ++i)
            {
                gravity.y = g * (time += deltaTime);
                pos += speed * deltaTime;
                pos += gravity * deltaTime;
                path.Add(pos);
            }
            return path;
        }
    }
}
