using System;
using DG.Tweening;
using UnityEngine;
using Talmenix.Uno.Lib;

namespace Talmenix.Uno.Lib
{
    public partial class SceneTrans
    {
        /// <summary>
        /// 修改并保存到下次
        /// </summary>
        public class Options
        {
            /// <summary>
            /// 自动扩大完成后调用
            /// </summary>
            public Action onExpandComplete;
            
            /// <summary>
            /// 水平方向遮罩图片颜色
            /// </summary>
            public Color maskColor = defaultMaskColor;

            /// <summary>
            /// 设置图片遮罩效果,试用于进入关卡动画
            /// </summary>
            public Texture2D maskTex = defaultMaskTex;
            
            /// <summary>
            /// 缩小遮罩动画
            /// </summary>
            public object shrinkEase = defaultShrinkEase;

            /// <summary>
            /// 扩大遮罩动画
            /// </summary>
            public object expandEase = defaultExpandEase;

            /// <summary>
            /// 初始遮罩大小,越大越容易镂空,越不易覆盖全屏
            /// </summary>
            public float initialScale = defaultInitialScale;

            /// <summary>
            /// 不为空的话,强制把遮罩放置到相对此位置
            /// </summary>
            public Vector2? shrinkScreenPosition; 
            
            /// <summary>
            /// 不为空的话,强制替入完成后把遮罩放置到相对此位置
            /// </summary>
            public Vector2? expandScreenPosition; 
        }

        /// <summary>
        /// 扩张动画时修改并保存到下次
        /// </summary>
        public class ExpandOptions
        {
            /// <summary>
            /// 不为空的话,强制开始扩张动画把遮罩放置到相对此位置
            /// </summary>
            public Vector2? expandScreenPosition;
            
            /// <summary>
            /// 水平方向遮罩图片颜色
            /// </summary>
            public Color maskColor = Color.clear;

            /// <summary>
            /// 设置图片遮罩效果,试用于进入关卡动画
            /// </summary>
            public Texture2D maskTex = defaultMaskTex;

            /// <summary>
            /// 扩大遮罩动画
            /// </summary>
            public object expandEase = defaultExpandEase;
        }
    }
}
