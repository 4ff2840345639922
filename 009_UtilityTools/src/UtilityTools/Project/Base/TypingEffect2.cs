/*
 * Types a string out element by element into one or more text fields over a duration, with the
 * same timing as TypingEffect, appending each element to one growing string. After the last
 * element it runs the OnEnd callback and destroys its own GameObject, so an instance finishes at
 * most one play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class TypingEffect2 : MonoSingleton<TypingEffect2>
    {
        private Action _end;

        private float _countTime;
        private float _duration = 0;

        private float _perTime;

        private int _wordIndex;

        private readonly List<string> _words = new List<string>();

        private string _content;

        private TMP_Text[] _texts;

        public TypingEffect2 Play(float duration, string content, params TMP_Text[]  texts)
        {
            _countTime = 0;
            _wordIndex = 0;
            _content = "";
            _duration = duration;
            _texts = texts;
            
            _words.Clear();
            _words.AddRange(content.ToStrings());
            _perTime = _duration / _words.Count;
            
            StopCoroutine(nameof(Playing));
            StartCoroutine(nameof(Playing));
            return this;
        }

        private IEnumerator Playing()
        {
            while (_wordIndex < _words.Count)
            {
                _countTime += Time.deltaTime;
                while (_wordIndex < _words.Count && _perTime * _wordIndex < _countTime)
                {
                    // Each step writes the whole string built so far to every text, so all of them
                    // show the same content.
                    _content += _words[_wordIndex];
                    foreach (var text in _texts)
                    {
                        text.text = _content;
                    }

                    _wordIndex++;
                }

                yield return null;
            }
            
            _end?.Invoke();
            // Runs after _end, so the callback executes while this object still exists.
            Destroy(gameObject);
        }

        public void OnEnd(Action end)
        {
            _end = end;
        }
    }
}
