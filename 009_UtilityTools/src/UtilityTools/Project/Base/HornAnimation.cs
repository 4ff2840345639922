/*
 * Animates the child objects of this transform as arcs that light up one after another, and starts
 * the cycle over once all are shown. StartPlay stops any earlier coroutine and starts a loop. With
 * audio data, the loop lasts while that data reports IsPlaying; without it, the loop lasts until
 * StopPlay. Both endings leave every arc shown.
 */
using System.Collections;
using System.Collections.Generic;
using Talmenix.Uno;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class HornAnimation : MonoBehaviour
    {
        private List<GameObject> Arcs;

        private void Awake()
        {
            // The children are collected once, in hierarchy order, so arcs added later are not
            // animated.
            Arcs = new List<GameObject>();
            for (int i = 0, count = transform.childCount; i < count; i++)
            {
                Arcs.Add(transform.GetChild(i).gameObject);
            }
        }

        private int _index;

        private AudioData _audioData;

        private Coroutine _coroutine;
        public void StartPlay(AudioData audioData = null)
        {
            Hide();
            _audioData = audioData;
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            if (audioData == null)
            {
                _coroutine = StartCoroutine(PlayArcsNoAudioData());
            }
            else
            {
                _coroutine = StartCoroutine(PlayArcs());
            }       
        }

        public void StopPlay()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
            Init();
        }

        private IEnumerator PlayArcs()
        {
            // The condition is checked before each wait, so one more step runs after playback
            // stops; if playback has already stopped, Init runs at once.
            while (_audioData != null && _audioData.IsPlaying)
            {
                yield return Yielders.GetWaitForSeconds(0.3f);
                // With 3 arcs, the 0.3 s ticks show arc 0, 1 and 2, then the fourth tick hides all
                // and resets the index, so one cycle lasts 1.2 s.
                if (_index > Arcs.Count - 1)
                {
                    Hide();
                }
                else
                {
                    Arcs[_index].SetActive(true);
                    _index++;
                }
            }

            Init();
        }
        
        private IEnumerator PlayArcsNoAudioData()
        {
            while (true)
            {
                yield return Yielders.GetWaitForSeconds(0.3f);
                if (_index > Arcs.Count - 1)
                {
                    Hide();
                }
                else
                {
                    Arcs[_index].SetActive(true);
                    _index++;
                }
            }
        }
        
        private void Init()
        {
            _index = 0;
            foreach (var arc in Arcs)
            {
                arc.SetActive(true);
            }
        }

        private void Hide()
        {
            _index = 0;
            foreach (var arc in Arcs)
            {
                arc.SetActive(false);
            }
        }
    }
}
