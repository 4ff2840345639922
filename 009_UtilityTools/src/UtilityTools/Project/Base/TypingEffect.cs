/*
 * Reveals word-and-spelling items one by one into a fixed set of SpellingWord slots over a given
 * duration. Play rebuilds the item list with SpellingWord.ToData and restarts the Playing
 * coroutine. That coroutine adds up frame time and shows each item once its scheduled time has
 * passed. When the slots run out, all of them are hidden and filling starts again at the first
 * slot, and the callback set with OnEnd runs after the last item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class TypingEffect : MonoBehaviour
    {
        [Header("拼音字列表")]
        public SpellingWord[] SpellingWords;

        private Action _end;

        private float _countTime;
        private float _duration = 0;

        private float _perTime;

        private int _spellingWordIndex;
        
        private int _spellingWordDataIndex;

        private int _spellingWordDataLength;

        private readonly List<SpellingWordData> _spellingWordDatas = new List<SpellingWordData>();

        private void Awake()
        {
            HideAll();
        }

        public TypingEffect Play(string spellingText,string wordText, float duration)
        {
            HideAll();
            _countTime = 0;
            _spellingWordIndex = 0;
            _spellingWordDataIndex = 0;
            _duration = duration;
            _spellingWordDatas.Clear();
            _spellingWordDatas.AddRange(SpellingWord.ToData(spellingText, wordText));
            // Worked example: a duration of 2 with 4 items gives 0.5, so items appear once elapsed
            // time passes 0, 0.5, 1.0 and 1.5. The end callback fires on the frame after the last
            // item, not at 2.
            _perTime = _duration / _spellingWordDatas.Count;
            
            // Stopping by name matches the start by name, so a new Play cancels a run still in
            // progress.
            StopCoroutine(nameof(Playing));
            StartCoroutine(nameof(Playing));
            return this;
        }

        private IEnumerator Playing()
        {
            while (_spellingWordDataIndex < _spellingWordDatas.Count)
            {
                _countTime += Time.deltaTime;
                // Several items can appear in one frame when a long frame passes more than one
                // step.
                while (_spellingWordDataIndex < _spellingWordDatas.Count && _perTime * _spellingWordDataIndex < _countTime)
                {
                    // With 3 slots and 5 items, items 0 to 2 fill the slots; then all slots are
                    // hidden, and items 3 and 4 fill slots 0 and 1.
                    if (_spellingWordIndex == SpellingWords.Length)
                    {
                        _spellingWordIndex = 0;
                        HideAll();
                    }
                    
                    SpellingWords[_spellingWordIndex].Set(_spellingWordDatas[_spellingWordDataIndex]);
                    _spellingWordIndex++;
                    _spellingWordDataIndex++;
                }

                yield return null;
            }
            
            _end?.Invoke();
        }

        public TypingEffect OnEnd(Action end)
        {
            _end = end;
            return this;
        }

        public void HideAll()
        {
            foreach (var word in SpellingWords)
            {
                word.gameObject.SetActive(false);
            }
        }
    }
}
