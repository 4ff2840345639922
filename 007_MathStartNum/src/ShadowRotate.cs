/*
 * Tilts a shadow object as a DOTweenPath reaches two chosen waypoints: 91 degrees around X at
 * LeftPoint and 89 at RightPoint. The path's tween must already exist at Start for the callback to
 * attach.
 */
using DG.Tweening;
using UnityEngine;

namespace MathStartNum
{
    public class ShadowRotate : MonoBehaviour
    {
        public int LeftPoint;
        public int RightPoint;
        public GameObject ShadowGameObject;

        private void Start()
        {
            GetComponent<DOTweenPath>().tween.OnWaypointChange(OnWayPointChange);
        }

        private void OnWayPointChange(int value)
        {
            if (value == LeftPoint)
            {
                ShadowGameObject.transform.localEulerAngles = Vector3.right * 91;
            }

            if (value == RightPoint)
            {
                ShadowGameObject.transform.localEulerAngles = Vector3.right * 89;
            }
        }
    }
}
