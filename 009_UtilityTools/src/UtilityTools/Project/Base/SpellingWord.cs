/*
 * Shows one word and its spelling in two text fields, and turns a spelling string and a word
 * string into per-word data.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class SpellingWord : MonoBehaviour
    {
        [Header("拼音文本")]
        public TMP_Text Spelling;
        [Header("字文本")]
        public TMP_Text Word;

        public void Set(SpellingWordData spellingWordData)
        {
            Spelling.text = spellingWordData.Spelling;
            Word.text = spellingWordData.Word;
            gameObject.SetActive(true);
        }

        public static IEnumerable<SpellingWordData> ToData(string spellingText, string wordText)
        {
            var spellingWordDatas = new List<SpellingWordData>();
            
            string[] spellings = null;

            if (!string.IsNullOrEmpty(spellingText))
            {
                // Spellings are split on '/' and handed out in order only to elements that
                // RegexUtility.IsChineseCharacter accepts. For example, spellings a/b over the
                // elements X, comma, Y, where X and Y are accepted, give X the spelling a, the
                // comma none and Y the spelling b. A null or empty spelling text leaves every
                // element without a spelling.
                spellings = spellingText.Contains("/") ? spellingText.Split(new[] { '/' }) : new[] { spellingText };
            }
            
            var words = wordText.ToStrings();
            int spellingIndex = 0;
            foreach (var word in words)
            {
                var spellingWord = new SpellingWordData
                {
                    Word = word
                };
                if (spellings != null && RegexUtility.IsChineseCharacter(word))
                {
                    spellingWord.Spelling = spellings[spellingIndex];
                    spellingIndex++;
                }

                spellingWordDatas.Add(spellingWord);
            }
            
            return spellingWordDatas;
        }
    }
}
