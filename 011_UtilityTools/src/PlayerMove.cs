/*
 * Moves this object across the ground in two modes driven by flags on the joystick component.
 * While the left mouse button is held, a raycast against a collider with a matching name sets
 * HitWordPos as the target. A tap or double-tap flag produces a short timed dash toward that
 * target. While _turnBase is true, set through the moveStart and moveEnd delegates, the object
 * walks continuously toward it.
 */
using UnityEngine;

namespace UtilityTools
{
    public class PlayerMove : MonoBehaviour
    {
        private Transform _mTransform;
        public JoystackCcNotUnique _mJoystackCc;
        public delegate void MoveDelegate();
        public MoveDelegate moveEnd;
        public MoveDelegate moveStart;
        [HideInInspector]
        public float currentSpeed;
        public float moveSpeed = 50;
        float angle;
        private float maxTapMoveTime = 0.5f;
        bool _turnBase;
        public Vector3 HitWordPos;
        Vector3 tapNorm = Vector3.zero;
        Vector3 vecMove = Vector3.zero;

        float currentTapMoveTime;
        void Awake()
        {
            _mTransform = this.transform;
            moveEnd += OnMoveEnd;
            moveStart += OnMoveStart;
        }
        void OnMoveEnd()
        {
            _turnBase = false;
        }
        void OnMoveStart()
        {
            _turnBase = true;
        }

        void Update()
        {
            // Nothing moves unless the joystick object is active, enabled and its isCanTap flag is
            // set.
            if (!_mJoystackCc.gameObject.activeSelf) return;
            if (!_mJoystackCc.isCanTap) return;
            if (!_mJoystackCc.enabled) return;
            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
            RaycastHit[] testCastList = Physics.RaycastAll(ray);

            #region 屏幕点击
            if (Input.GetMouseButton(0))
            {
                for (int i = 0; i < testCastList.Length; i++)
                {
                    if (testCastList[i].collider.name.Contains("大草地"))
                    {
                        Debug.DrawLine(ray.origin, HitWordPos, UnityEngine.Color.blue);
                        HitWordPos = testCastList[i].point;
                        // Flattened to this object's height so movement and LookAt stay
                        // horizontal.
                        HitWordPos.y = this.transform.position.y;
                        // Resetting the timer makes the tap branch re-aim at the new target on its
                        // next frame.
                        currentTapMoveTime = 0;
                    }
                }
            }
            #endregion

            #region 轮盘点击
            // Starting a joystick move cancels any pending tap dash.
            if (_mJoystackCc.isMoveStart)
            {
                _mJoystackCc.isTapStart = false;
                _mJoystackCc.isDoubleClickStart = false;
            }
            if (_mJoystackCc.isTapStart || _mJoystackCc.isDoubleClickStart)
            {
                if (currentTapMoveTime == 0)
                {
                    tapNorm = (HitWordPos - _mTransform.position).normalized;
                    _mTransform.LookAt(HitWordPos);
                }
                // With moveSpeed 50, a double tap moves 150 / 10 = 15 units per second for about
                // 0.33 s (about 5 units), a single tap 5 units per second for 0.4 s (about 2
                // units).
                if (_mJoystackCc.isDoubleClickStart)
                {
                    currentSpeed = moveSpeed * 3;
                    maxTapMoveTime = 0.33f;
                }
                else
                {
                    currentSpeed = moveSpeed;
                    maxTapMoveTime = 0.4f;
                }
                vecMove = tapNorm * Time.deltaTime * currentSpeed / 10;
                currentTapMoveTime += Time.deltaTime;
                _mTransform.localPosition += vecMove;
                // Once the duration passes, both flags are cleared so the dash stops.
                if (currentTapMoveTime > maxTapMoveTime)
                {
                    currentTapMoveTime = 0;
                    _mJoystackCc.isTapStart = false;
                    _mJoystackCc.isDoubleClickStart = false;
                }
            }
            #endregion

            #region 轮盘开始
            if (_turnBase)
            {
                currentSpeed = moveSpeed;
                tapNorm = (HitWordPos - _mTransform.position).normalized;
                vecMove = tapNorm * Time.deltaTime * moveSpeed / 10;
                _mTransform.localPosition += vecMove;
                // LookAt is skipped within 0.2 units of the target, where the direction to it
                // becomes tiny and unstable.
                if (Vector3.Distance(HitWordPos, _mTransform.position) > 0.2f)
                {
                    _mTransform.LookAt(HitWordPos);
                }
            }
            #endregion
        }
    }
}
