/*
 * Shows one line of a poem as a row of SpellingWord slots, each holding a word and its spelling.
 * SetContent or SetDynasty fill the slots from text and a spelling string. SetBigColor and
 * SetNormalColor switch the highlight, with a separate palette when IsRest is set. Every other
 * frame, Update clamps the item's scale between 1 and 1.11 and keeps Draw active only while the
 * item's world y lies between YMin and YMax. Disabling hides every slot and clears the word count,
 * ready for new content.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UtilityTools.Project.Base
{
    public class VerseItem : MonoBehaviour
    {
        public List<SpellingWord> SpellingWordList;
        public List<LayoutElement> LayoutElements;
        public List<SpellingWord> Author;

        float _wordScale;
        /// <summary>
        /// Number of filled slots; the colour and scale loops only touch these.
        /// </summary>
        int _wordCount = 0;
        public float YMax;
        public float YMin;
        public GameObject Draw; // 需要隐藏的 debug
        [SerializeField] private Vector3 _curPos; // 当前的位置属性
        [SerializeField] private bool _isHide; // 是否隐藏了

        public bool IsRest; // 是否是休息古诗的句子

        private Vector3 _minScale = Vector3.one;
        private Vector3 _maxScale = new Vector3(1.11f, 1.11f, 1);

        private Transform _thisTransform;

        private void Awake()
        {
            _thisTransform = transform;
        }

        private void OnDisable()
        {
            //隐藏词组
            foreach (var spell in SpellingWordList)
            {
                spell.gameObject.SetActive(false);
                spell.transform.localScale = Vector3.one;
            }

            if (Author != null && Author.Count != 0)
            {
                foreach (var spell in Author)
                {
                    spell.gameObject.SetActive(false);
                    spell.transform.localScale = Vector3.one;
                }
            }

            // Runs before _wordCount is cleared, so the filled slots get their normal colour back.
            SetNormalColor();
            _wordCount = 0;
        }


        private void Update()
        {
            // The checks run on even frames only.
            if (Time.frameCount % 2 != 0)
            {
                return;
            }

            // Keeps the scale within the 1 to 1.11 range used by the highlight.
            if (_thisTransform.localScale.x < 1f || _thisTransform.localScale.y < 1f)
            {
                _thisTransform.localScale = _minScale;
            }
            else if (_thisTransform.localScale.x > 1.11f || _thisTransform.localScale.y > 1.11f)
            {
                _thisTransform.localScale = _maxScale;
            }


            _curPos = _thisTransform.position;
            // Draw changes state only when the position crosses into or out of the YMin–YMax band.
            if (_curPos.y >= YMin && _curPos.y <= YMax)
            {
                ShowDrawcall();
            }
            else
            {
                ReduceDrawcall();
            }
        }

        /// <summary>
        /// SpellingWordList and LayoutElements need at least as many entries as there are word
        /// groups. An empty group list makes the hide loop start at index -1 and throw.
        /// </summary>
        public void SetContent(string wordText, string spelling, bool hasPunctuation = false)
        {
            //取词组
            var spellingWordDatas = SpellingWord.ToData(spelling, wordText).ToList();
            //词组个数
            var wordCount = spellingWordDatas.Count;
            _wordCount = wordCount;

            // Starting at wordCount - 1 also hides the last used slot; the Set loop below then
            // shows every slot below wordCount again.
            for (var i = wordCount - 1; i < SpellingWordList.Count; i++)
            {
                SpellingWordList[i].gameObject.SetActive(false);
            }

            for (var i = 0; i < wordCount; i++)
            {
                SpellingWordList[i].Set(spellingWordDatas[i]);
            }

            if (hasPunctuation)
            {
                // With punctuation, the last group shows as a bare word: its layout element is
                // off, its spelling is cleared, and the word sits at x = 5.
                LayoutElements[wordCount - 1].enabled = false;
                SpellingWordList[wordCount - 1].Spelling.text = "";
                SpellingWordList[wordCount - 1].Word.rectTransform.anchoredPosition = new Vector2(5,
                    SpellingWordList[wordCount - 1].Word.rectTransform.anchoredPosition.y);
            }

            SetNormalColor();
        }

        /// <summary>
        /// 设置作者 ： 朝代+作者+时间
        /// </summary>
        /// <param name="dynasty"></param>
        /// <param name="dynastySpelling"></param>
        public void SetDynasty(string dynasty, string dynastySpelling)
        {
            var spellingWordDatas = SpellingWord.ToData(dynastySpelling, dynasty).ToList();
            var count = 0;
            for (var i = 0; i < Author.Count; i++)
            {
                Author[i].gameObject.SetActive(false);
            }

            // Slot 0 and the last slot are kept fixed and always shown; the dynasty words fill
            // slots from 1, so Author needs at least spellingWordDatas.Count + 2 entries.
            for (var i = 1; i <= spellingWordDatas.Count; i++)
            {
                Author[i].Set(spellingWordDatas[count]);
                count++;
            }

            Author[0].gameObject.SetActive(true);
            Author[Author.Count - 1].gameObject.SetActive(true);
        }

        /// <summary>
        /// 变大颜色
        /// </summary>
        public void SetBigColor()
        {
            if (IsRest)
            {
                SetColor("#F7E680", "#369999");
            }
            else
            {
                SetColor("#b74c65", "#c55885");
            }

            // The word slots also grow to 1.1, on top of any scale on the whole item.
            for (var i = 0; i < _wordCount; i++)
            {
                SpellingWordList[i].transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
            }
        }

        /// <summary>
        /// 设置常规颜色
        /// </summary>
        public void SetNormalColor()
        {
            if (IsRest)
            {
                SetColor("#F0FEFE", "#369999");
            }
            else
            {
                SetColor("#4f7699", "#7097a6");
            }

            for (var i = 0; i < _wordCount; i++)
            {
                SpellingWordList[i].transform.localScale = Vector3.one;
            }
        }

        private void SetColor(string wordColorName, string spellingColorName)
        {
            for (var i = 0; i < _wordCount; i++)
            {
                Color wordColor;
                // Both colours are parsed on every pass, though the result is the same for every
                // slot.
                ColorUtility.TryParseHtmlString(wordColorName, out wordColor);
                Color spellingColor;
                ColorUtility.TryParseHtmlString(spellingColorName, out spellingColor);
                SpellingWordList[i].Word.color = wordColor;
                SpellingWordList[i].Spelling.color = spellingColor;
            }
        }


        private void ReduceDrawcall()
        {
            // _isHide makes both methods act only on a change, so Draw's SetActive is not called
            // every frame.
            if (_isHide)
            {
                return;
            }

            Draw.SetActive(false);
            _isHide = true;
        }

        private void ShowDrawcall()
        {
            if (_isHide == false)
            {
                return;
            }

            Draw.SetActive(true);
            _isHide = false;
        }
    }
}
