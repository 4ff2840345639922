/*
 * Drives a character across a NavMesh from mouse input by casting a ray from Camera through the
 * cursor onto MoveLayerMask. For held-button steering, call MouseDown, then MouseDowning each
 * frame, then MouseUp, which disables the agent. If MouseDowning finds the agent off, it calls
 * MouseDown to turn it back on. Move2ClickTarget instead sends the agent to the clicked point, and
 * a coroutine calls the given action once the agent arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

namespace UtilityTools
{
    /// <summary>
    /// 使用nav移动角色
    /// </summary>
    public class DragMove : MonoSingleton<DragMove>
    {

        [Header("导航代理")]
        public NavMeshAgent NavMeshAgent;

        [Header("屏幕位置发射射线相机-用于获取移动目标点")]
        public Camera Camera;

        [Header("移动速度")]
        public float MoveSpeed = 3.5f;

        [Header("角速度")]
        public float AngularSpeed = 360f;

        [Header("转向插值")]
        public float QuaternionLerp = 0.3f;

        [Header("目标位置向量比例")]
        public float TargetNormalizedScale = 1.5f;

        [Header("移动检测层")]
        public LayerMask MoveLayerMask;

        [Header("是否有斜坡")]
        public bool HasSlope;

        [Header("子物体用于贴地(斜面)")]
        public Transform Child;

        [Header("斜坡检测层")]
        public LayerMask SlopeLayerMask;

        /// <summary>
        /// Cached in OnAwake, so the movement methods expect Awake to have run.
        /// </summary>
        private Transform _transform;
        private Ray _ray;
        /// <summary>
        /// Also overwritten by the downward slope ray in MouseDowning.
        /// </summary>
        private RaycastHit _raycastHit;

        private Vector3 _newUp;
        private Vector3 _newForward;

        /// <summary>
        /// Set by Move2ClickTarget and cleared after it is invoked, so it fires at most once per
        /// click.
        /// </summary>
        private UnityAction _clickArriveAction;

        protected override void OnAwake()
        {
            _transform = transform;

            NavMeshAgent.speed = MoveSpeed;
            NavMeshAgent.angularSpeed = AngularSpeed;
        }

        /// <summary>
        /// Cancels any pending click-arrival callback. StopCoroutine by name only stops coroutines
        /// started by name, as in Move2ClickTarget.
        /// </summary>
        public void MouseDown()
        {
            NavMeshAgent.enabled = true;
            StopCoroutine("WaitForArriveAction");
        }

        public void MouseDowning()
        {
            _ray = Camera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(_ray, out _raycastHit, 500, MoveLayerMask))
            {
                if (NavMeshAgent.enabled)
                {
                    Vector3 playerPosition = _transform.position;//角色位置
                    Vector3 cameraTargetVector = _raycastHit.point - playerPosition;//相机射线打到的点
                    Vector3 normalized = cameraTargetVector.normalized;//向量的单位向量
                    // Only a short step ahead is targeted. With the player at the origin, a hit at
                    // (10,0,0) and a scale of 1.5, the destination is (1.5,0,0), so the agent
                    // keeps moving only while this method is called again.
                    Vector3 targetVector = normalized * TargetNormalizedScale;
                    Vector3 targetPoint = playerPosition + targetVector;
                    NavMeshAgent.destination = targetPoint;
                }
                else
                {
                    // The agent is off after MouseUp. This call turns it back on, and the
                    // destination is set on the next call.
                    MouseDown();
                }
            }

            if (HasSlope)
            {
                _newUp = Physics.Raycast(_transform.position, Vector3.down, out _raycastHit, 5, SlopeLayerMask) ? _raycastHit.normal : Vector3.up;
                // Projects forward onto the plane normal to _newUp. On flat ground, up (0,1,0) and
                // forward (0,0,1) give (-1,0,0) and then (0,0,1) back.
                _newForward = Vector3.Cross(_newUp, Vector3.Cross(_transform.forward, _newUp));
                // Each call turns Child by QuaternionLerp, which is 0.3 of the remaining rotation.
                Child.rotation = Quaternion.Lerp(Child.rotation, Quaternion.LookRotation(_newForward, _newUp), QuaternionLerp);
            }
        }

        public void Move2ClickTarget(UnityAction _arriveAction)
        {
            _ray = Camera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(_ray, out _raycastHit, 500, MoveLayerMask))
            {
                if (NavMeshAgent.enabled)
                {
                    NavMeshAgent.destination = _raycastHit.point;
                    this._clickArriveAction = _arriveAction;
                    // Stopped by name first so that only one wait runs. MouseDown can cancel it
                    // the same way.
                    StopCoroutine("WaitForArriveAction");
                    StartCoroutine("WaitForArriveAction");
                }
            }
        }

        IEnumerator WaitForArriveAction()
        {
            // While the new path is still computed, remainingDistance is that of the old one.
            while (NavMeshAgent.pathPending || NavMeshAgent.remainingDistance > 0.2f)
            {
                yield return null;
            }
            // Setting the destination to the current position halts the agent before the action
            // runs.
            NavMeshAgent.destination = this.transform.position;
            _clickArriveAction?.Invoke();
            _clickArriveAction = null;
            yield return null;
        }

        public void MouseUp()
        {
            StopMove();
        }

        public void StopMove()
        {
            NavMeshAgent.enabled = false;
        }
    }
}
