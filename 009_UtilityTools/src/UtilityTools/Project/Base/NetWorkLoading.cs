/*
 * Spins Circle about Vector3.back at Speed degrees per second, independent of frame rate.
 */
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class NetWorkLoading : MonoBehaviour
    {
        public Transform Circle;
        public float Speed = 5;

        private void Update()
        {
            Circle.Rotate(Time.deltaTime * Speed * Vector3.back);
        }
    }
}
