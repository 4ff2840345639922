/*
 * Holds one poem's title, dynasty and author with their pinyin, a picture path and lists of lines;
 * Serializable lets Unity store it inline.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    [System.Serializable]
    public struct AncientPoetryData
    {
        public string Title;//题目
        public string TitleSpelling;//题目拼音
        public string Dynasty;//朝代
        public string DynastySpelling;//朝代拼音
        public string Author;//作者
        public string AuthorSpelling;//作者拼音

        public string Picture;//配图路径
        /// <summary>
        /// As this is a struct, copies share these List instances, so editing one copy's list
        /// changes the other.
        /// </summary>
        public List<string> Sentences;//句子List
        public List<string> SentenceSpellings;//拼音List
        public List<string> TimeIntervals;//间隔List
    }
}
