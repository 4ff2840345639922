/*
 * On Space, shrinks the mask with the inspector texture, expands it automatically and logs through
 * ULog.Info once the shrink completes.
 */
using Talmenix.Uno.Lib;
using UnityEngine;

namespace Talmenix.Uno.Lib
{
    public class Test5 : MonoBehaviour
    {
        public Texture2D shrinkTexture2D;
       
        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
               // overwriteAction is false, so presses during a running transition are ignored.
               SceneTrans.Shrink(onShrinkComplete: () =>
                                                   {
                                                       ULog.Info("shrink complete!");
                                                   }, 
                                  overwriteAction: false,
                                  transitionTime: .5f, 
                                  autoExpand: true,
                                  options: new SceneTrans.Options()
                                           {
                                              maskTex = shrinkTexture2D
                                           });
            }   
        }
    }
}
