/*
 * Mouse and keyboard test harness for SceneTrans: left click shrinks with options built from the
 * inspector fields, right click expands, Space calls SceneTrans.Kill. Each ease comes from either
 * a DOTween Ease or an AnimationCurve.
 */
using Talmenix.Uno.Lib;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Talmenix.Uno.Lib
{
    public class Test2 : MonoBehaviour
    {
        [Header("镂空替换贴图,该贴图必须为2D Sprite类型,否则边缘显示有问题")]
        public Texture2D texture;

        /// <summary>
        /// Shrink and Expand keep the previous colour when alpha is 0.
        /// </summary>
        [Header("要让颜色生效必须让颜色的alpha大于0")]
        public Color color;
        
        [Header("以下2中动画模式只会选其一,将第一个的值设置为Unset即可选择第二个作为动画")]
        public DG.Tweening.Ease shrinkEaseDG;
        public AnimationCurve shrinkEase;
        
        [Header("以下2中动画模式只会选其一,将第一个的值设置为Unset即可选择第二个作为动画")]
        public DG.Tweening.Ease expandEaseDG;
        public AnimationCurve expandEase;

        /// <summary>
        /// Passed as initialScale: the mask scale at the start of a shrink and the end of an
        /// expansion.
        /// </summary>
        [Header("默认scale为1.5,值尽量设置在过场贴图的镂空部分覆盖满整个屏幕效果最好")]
        public float scale = 1;
        
        public float transitionTime = 0.5f;
        
        [Header("执行新动画时,强制打断当前过场动画")]
        public bool overwrite;

        void Update()
        {
            if(Input.GetMouseButtonDown(0))
            {
                // For each phase a DOTween ease other than Unset wins, otherwise a curve with
                // keys; with neither, the library default ease stays.
                SceneTrans.Options options = new SceneTrans.Options()
                                             {
                                                 maskColor = color,
                                                 maskTex = texture,
                                                 initialScale = scale,
                                                 onExpandComplete = () =>
                                                                    {
                                                                        Debug.Log("ExpandComplete!");
                                                                    }
                                             };
                //镂空替换动画,2选1
                if (shrinkEase != null && shrinkEase.keys.Length>0 || shrinkEaseDG!=Ease.Unset)
                     options.shrinkEase = shrinkEaseDG!=Ease.Unset?(object)shrinkEaseDG:shrinkEase;
                
                //镂空替换动画,2选1
                if (expandEase != null && expandEase.keys.Length>0 || expandEaseDG!=Ease.Unset)
                     options.expandEase = expandEaseDG!=Ease.Unset?(object)expandEaseDG:expandEase;
                
                // autoExpand is false, so the mask stays shrunk until a right click; overwrite
                // decides whether a click can interrupt a running phase.
                SceneTrans.Shrink(() =>
                                  {
                                      Debug.Log("ShrinkComplete!");
                                  }, 
                                  overwrite,transitionTime, 
                                  false,
                                  options);
            }

            if (Input.GetMouseButtonDown(1))
            {
                // Here a keyed curve gives way to a set DOTween ease, and with no curve the
                // fallback is Ease.InQuad, so the ease is never null and always replaces the
                // stored expand ease.
                SceneTrans.ExpandOptions options = new SceneTrans.ExpandOptions();
                //镂空替换动画,2选1
                if (expandEase != null && expandEase.keys.Length>0)
                    options.expandEase = expandEaseDG!=Ease.Unset?(object)expandEaseDG:expandEase;
                else
                {
                    if (expandEaseDG != Ease.Unset)
                        options.expandEase = expandEaseDG;
                    else
                        options.expandEase = Ease.InQuad;
                }
                
                SceneTrans.Expand(overwrite,transitionTime, () =>
                                                            {
                                                                Debug.Log("ExpandComplete!");

                                                            },options);
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                SceneTrans.Kill();
            }
        }
    }
}
