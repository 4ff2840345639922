/*
 * Test that picks shrink and expand centres from two UI markers: A, S and D start a shrink centred
 * on the red marker that expands automatically, with the expansion centred at the red marker, the
 * screen middle or the green marker; F calls SceneTrans.Kill.
 */
using Talmenix.Uno.Lib;
using UnityEngine;
using UnityEngine.UI;

namespace Talmenix.Uno.Lib
{
    public class Test4 : MonoBehaviour
    {
        Camera cam;
        public Transform redOne;
        public Transform greenOne;
        
        void Start()
        {
            // The canvas's worldCamera, which WorldToScreenPoint also accepts as null for overlay
            // canvases.
            cam = redOne.GetComponent<Image>().canvas.worldCamera;
        }

        // Update is called once per frame
        void Update()
        {
            // overwriteAction is false in each case, so presses during a running transition are
            // ignored.
            if (Input.GetKeyDown(KeyCode.A))
            {
                // No expandScreenPosition is set, and Update moves the centre at the switch to
                // expanding only when one is set, so the expansion stays centred on the red
                // marker.
                SceneTrans.Shrink(onShrinkComplete: () => { Debug.Log("Shrink Complete"); }, 
                                  overwriteAction: false,
                                  transitionTime: .5f, 
                                  autoExpand: true,
                                  options: new SceneTrans.Options()
                                           {
                                               shrinkScreenPosition = RectTransformUtility.WorldToScreenPoint(cam, redOne.position)
                                           });
            }
            else if(Input.GetKeyDown(KeyCode.S))
            {
                // Half the screen size is the screen middle in pixels.
                SceneTrans.Shrink(onShrinkComplete: () => { Debug.Log("Shrink Complete"); }, 
                                  overwriteAction: false,
                                  transitionTime: .5f, 
                                  autoExpand: true,
                                  options: new SceneTrans.Options()
                                           {
                                               shrinkScreenPosition = RectTransformUtility.WorldToScreenPoint(cam, redOne.position),
                                               expandScreenPosition = new Vector2(Screen.width,Screen.height)*.5f//保证缩小在红点,扩张在屏幕中心
                                           });
            }
            else if(Input.GetKeyDown(KeyCode.D))
            {
                // Both positions are converted before the call, so moving the markers later does
                // not change this transition.
                SceneTrans.Shrink(onShrinkComplete: () => { Debug.Log("Shrink Complete"); }, 
                                  overwriteAction: false,
                                  transitionTime: .5f, 
                                  autoExpand: true,
                                  options: new SceneTrans.Options()
                                           {
                                               shrinkScreenPosition = RectTransformUtility.WorldToScreenPoint(cam, redOne.position),
                                               expandScreenPosition = RectTransformUtility.WorldToScreenPoint(cam, greenOne.position) //保证缩小在红点,扩张在绿点
                                           });
            }
            else if (Input.GetKeyDown(KeyCode.F))
            {
                //中断当前动画执行 
                SceneTrans.Kill();
            }
        }
    }
}
