/*
 * Moves its game object along a curve to a target position through CurveMover.Move, and can start
 * the move on its own whenever the component is enabled. The destination is the Target vector
 * unless a LocalTransformInfo on the same object returns an entry for Desc, whose localPosition
 * then takes over.
 */
using UnityEngine;
using DG.Tweening;
using UtilityTools;
namespace Project.Ztest
{
    public class CurveMoverShow : MonoBehaviour
    {
        public bool EnableShow;
        [Header("类型1:LocalTransformInfo Desc")]
        public string Desc;

        [Header("类型2:Vector3")]
        public Vector3 Target;

        public Vector3 Direction = Vector3.up;
        public float Duration = 1;
        public float Multiplier = 0.5f;
        public Ease CurEase = Ease.Linear;
        public bool LocalSpace = true;

        public System.Action OnComplete;
        public bool AutoDestory = false;

        public void OnEnable()
        {
            // Move runs on every enable, not only the first, while EnableShow is set.
            if(EnableShow)
            {
                Move();
            }
        }

        public void Move()
        {
            LocalTransformInfo localTransformInfo = GetComponent<LocalTransformInfo>();
            Vector3 target = Target;
            if (localTransformInfo != null)
            {
                // A null lookup, or a missing LocalTransformInfo, leaves Target as the
                // destination.
                if(localTransformInfo.GetLocalTransformInformation(Desc) != null)
                {
                    target = localTransformInfo.GetLocalTransformInformation(Desc).localPosition;
                }
            }
            // OnComplete is passed on as is and may be null.
            Talmenix.Uno.Lib.CurveMover.Move(gameObject, target, Direction, Duration, OnComplete, Multiplier, CurEase, false, LocalSpace, AutoDestory);
        }
    }
}
