/*
 * On Awake, places each listed canvas at x 0, z 0 and y equal to its index times interval, so with
 * 1500 they sit at 0, 1500 and 3000.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MathStartNum
{
    public class UICanvasApdatePos : MonoBehaviour
    {
        public List<Transform> CanvasList;
        
        public float interval = 1500;


        void Awake()
        {
            SetPos();
        }

        void SetPos()
        {
            for (int i = 0; i < CanvasList.Count; i++)
            {
                CanvasList[i].position = new Vector3(0, i * interval, 0);
            }
        }
    }
}
