/*
 * Test that, on Space, slides a UI target across the screen and makes the mask centre follow it
 * through a one-second shrink and, after a pause, a half-second expansion. co blocks a second run
 * until the coroutine finishes.
 */
using Talmenix.Uno.Lib;
using DG.Tweening;
using UnityEngine;

namespace Talmenix.Uno.Lib
{
    public class Test3:MonoBehaviour
    {
        public RectTransform target;
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (co!=null)
                    return;
               co = StartCoroutine(RunCoroutine());
            }
        }

        Coroutine co;

        System.Collections.IEnumerator RunCoroutine()
        {
            target.anchoredPosition = new Vector2(-300,0);
            target.DOAnchorPos(new Vector2(300, 0), 3).SetEase(Ease.Linear);
            
            yield return new WaitForSeconds(0.5f);
            
            // No auto expansion, so the mask stays shrunk during the wait; if a transition is
            // already running this call is dropped.
            SceneTrans.Shrink(null, false, 1f, false);

            float t = 0;
            while (t<1)
            {
                t += Time.deltaTime;
                // Set each frame because the target moves; a null camera suits a screen-space
                // overlay canvas.
                SceneTrans.SetMaskCenter(GetTargetScreenPos());
                yield return null;
            }

            
            yield return new WaitForSeconds(1f);
            
            // In expand mode SetMaskCenter writes to expandScreenPosition, so the expansion
            // follows the target too.
            SceneTrans.Expand(false,0.5f,null);
            t = 0;
            while (t<0.5f)
            {
                t += Time.deltaTime;
                SceneTrans.SetMaskCenter(GetTargetScreenPos());
                yield return null;
            }
            
            co = null;

        }


        Vector2 GetTargetScreenPos()
        {
            return RectTransformUtility.WorldToScreenPoint(null, target.position);
        }
    }
}
