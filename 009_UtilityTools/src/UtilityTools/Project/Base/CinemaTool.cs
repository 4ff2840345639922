/*
 * Gathers helpers used by the rest screens: adding pointer and click callbacks to objects, a
 * linear scale formula for long spelled lines, texture copies and camera snapshots, and parsing of
 * slash-separated time lists. The poem path runs through SplitTimeInterval(AncientPoetryData),
 * which calls the string overload once per sentence and emits one PoetryContent per timestamp,
 * sorted by time, for UserRest to step through. Access goes through the lazily built Ins instance,
 * which holds no other state, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 电影放映厅工具
    /// </summary>
    public class CinemaTool
    {
        private static CinemaTool _instance;

        public static CinemaTool Ins
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CinemaTool();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Appends a new entry on every call, so calling twice with the same event type makes the
        /// action run twice per event. An EventTrigger component is added when the object has none.
        /// </summary>
        public void AddTriggerEvent(GameObject go, EventTriggerType type, UnityAction<BaseEventData> action)
        {
            var trigger = go.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = go.AddComponent<EventTrigger>();
            }

            if (trigger.triggers.Count == 0)
            {
                trigger.triggers = new List<EventTrigger.Entry>();
            }

            var entry = new EventTrigger.Entry();

            entry.eventID = type;
            // The action is wrapped through its Invoke method, so removing a listener by the
            // original delegate will not match this wrapper.
            entry.callback.AddListener(action.Invoke);

            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// Ensures a Button exists and turns off its transition, so pressing shows no visual
        /// change. A null action only sets up the Button. Each call adds another listener.
        /// </summary>
        public void AddButtonEvent(GameObject go, UnityAction action)
        {
            var button = go.GetComponent<Button>();
            if (button == null)
            {
                button = go.AddComponent<Button>();
            }

            button.transition = Selectable.Transition.None;

            if (action != null)
            {
                button.onClick.AddListener(action.Invoke);
            }
        }

        /// <summary>
        /// 计算缩放
        /// </summary>
        /// <param name="wordCount"></param>
        /// <param name="countValue"></param>
        /// <param name="scaleValue"></param>
        /// <returns></returns>
        public float GetSpellingWordScale(int wordCount, int[] countValue, float[] scaleValue,int minWordCount=7)
        {
            // Lines with up to minWordCount words keep scale 1; longer ones are scaled along the
            // line computed by GetValue.
            var scale = 1f;
            if (wordCount > minWordCount)
            {
                
                // countValue holds the word-count range and scaleValue the matching scales,
                // largest first. With countValue {7, 14} and scaleValue {1, 0.5}, a 10-word line
                // gets about 0.79.
                var xMin = countValue[0];
                var xMax = countValue[1];
                var yMax = scaleValue[0];
                var yMin = scaleValue[1];
                scale = GetValue(wordCount, xMin, xMax, yMax, yMin);
            }

            return scale;
        }

        /// <summary>
        /// Evaluates the straight line through (xMin, yMax) and (xMax, yMin) at curX; firstValue is
        /// its slope and secValue its intercept. The result is not clamped, so counts past xMax
        /// keep shrinking, and equal xMin and xMax divide by zero, giving an infinite or NaN value.
        /// </summary>
        public float GetValue(float curX, float xMin, float xMax, float yMax, float yMin)
        {
            var firstValue = (yMax - yMin) / (xMin - xMax);
            var secValue = yMax - firstValue * xMin;
            return firstValue * curX + secValue;
        }

        public Sprite CreatSprite(Texture2D tex)
        {
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// 转换为Texture2D;
        /// </summary>
        /// <param name="texture"></param>
        /// <returns></returns>
        public Texture2D TextureToTexture2D(Texture texture)
        {
            // ReadPixels only reads from the active render texture, so the source is first blitted
            // into a temporary one. The previous active texture is restored and the temporary one
            // released. The caller owns the returned Texture2D.
            var texture2D = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
            var currentRt = RenderTexture.active;
            var renderTexture = RenderTexture.GetTemporary(texture.width, texture.height, 32);
            Graphics.Blit(texture, renderTexture);
            RenderTexture.active = renderTexture;
            texture2D.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            texture2D.Apply();
            RenderTexture.active = currentRt;
            RenderTexture.ReleaseTemporary(renderTexture);
            return texture2D;
        }

        /// <summary>
        /// 将本文中投票【例如：5/6.3/7.2】分割成数据
        /// </summary>
        /// <param name="timeText"></param>
        /// <returns></returns>
        public float[] SplitTimeInterval(string timeText)
        {
            // Text without a slash yields a one-element array. Every piece must parse as a float,
            // so an empty string or an empty piece such as "5//6" throws FormatException.
            // float.Parse follows the current culture's decimal separator.
            const char SPLIT_CHAR = '/';
            var strs = timeText.Contains(SPLIT_CHAR) ? timeText.Split(SPLIT_CHAR) : new[] {timeText};
            var times = new float[strs.Length];
            for (var i = 0; i < strs.Length; i++)
            {
                times[i] = float.Parse(strs[i]);
            }

            return times;
        }

        /// <summary>
        /// Flattens every slash list into one ascending list: {"9/2", "5"} gives 2, 5, 9.
        /// </summary>
        public List<float> SortTimeInterval(List<string> timeIntervals)
        {
            var returnTimeIntervals = new List<float>();
            for (var i = 0; i < timeIntervals.Count; i++)
            {
                var times = SplitTimeInterval(timeIntervals[i]);
                returnTimeIntervals.AddRange(times);
            }
            returnTimeIntervals.Sort();
            return returnTimeIntervals;
        }

        /// <summary>
        /// 合并【古诗时间】和【古诗句子】为一个数据 时间-句子  排序后返回
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public List<PoetryContent> SplitTimeInterval(AncientPoetryData item)
        {
            // TimeIntervals and SentenceSpellings need at least as many entries as Sentences. A
            // sentence with several times appears once per time: A at "1/9" and B at "4" give (1,
            // A), (4, B), (9, A).
            var returnTimeIntervals = new List<PoetryContent>();
            for (var i = 0; i < item.Sentences.Count; i++)
            {
                var times = SplitTimeInterval(item.TimeIntervals[i]);
                for (var j = 0; j < times.Length; j++)
                {
                    returnTimeIntervals.Add(new PoetryContent(times[j],item.Sentences[i],item.SentenceSpellings[i]));
                }
            }
            // List.Sort is not stable, so entries with equal times may come out in either order.
            returnTimeIntervals.Sort((left, right) => left.time>right.time?1:left.time==right.time?0:-1);
            return returnTimeIntervals;
        }
        /// <summary>
        /// 拍摄照片
        /// </summary>
        /// <param name="camera">相机对象</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="isSave">是否保存至本地</param>
        /// <param name="color">背景颜色</param>
        /// <returns></returns>
        public Texture2D TakePhoto(Camera camera, int width, int height, bool isSave = false, Color color = default(Color))
        {
            // default(Color), which is transparent black, means "not given". Passing that colour
            // explicitly therefore also gets the light default with zero alpha.
            camera.clearFlags = CameraClearFlags.SolidColor;
            if (color == default(Color))
            {
                color = new Color32(233, 249, 255, 0);
            }

            camera.backgroundColor = color;
            //求取截取画面大小矩阵
            var rect = new Rect(0, 0, width, height);
            //创建RenderTexture  临时图片（RenderTexture 渲染纹）
            var render = new RenderTexture(width, height, 24);
            camera.targetTexture = render;
            camera.Render();
            RenderTexture.active = render;
            //Texture2D用于接收 读取屏幕图像信息并存储
            var photo = new Texture2D(width, height, TextureFormat.RGBA32, true);
            //读取屏幕图像信息并存储为Texture2D 从这个像素起始  调用Apply()方法将这些Texture的修改应用到显卡
            photo.ReadPixels(rect, 0, 0);
            photo.Apply();
            // Afterwards the camera has no target texture and depth-only clearing, and no render
            // texture is active, regardless of the state before the call. The render texture is
            // released and destroyed.
            RenderTexture.active = null;
            camera.targetTexture = null;
            camera.clearFlags = CameraClearFlags.Depth;
            render.Release();
            UnityEngine.Object.DestroyImmediate(render, true);
            return photo;
        }
    }

    [Serializable]
    public class PoetryContent
    {
        public float time;
        public string words;// 句子
        public string spellings;  // 语音

        public PoetryContent(float time, string words, string spellings)
        {
            this.time = time;
            this.words = words;
            this.spellings = spellings;
        }
    }
}
