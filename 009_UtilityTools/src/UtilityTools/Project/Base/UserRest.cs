/*
 * Runs a rest screen that plays one randomly chosen poem with its picture, spelled title, author
 * and time-synced lines. On awake it picks a poem whose resources exist, builds the timed sentence
 * list through CinemaTool, and shows the first three lines. It then starts the audio, which is
 * rewound and held paused at the end of that frame. Show calls Play, which resumes the audio and
 * starts two tweens: a progress bar with a countdown, and a chain that highlights and scrolls each
 * line at its timestamp. When the audio completes, CompleteAction runs and the object destroys
 * itself, releasing the audio.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Talmenix.Uno;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace UtilityTools.Project.Base
{
    public class UserRest : MonoSingleton<UserRest>
    {
        public GameObject VersePrefab;
        public Transform ShowContent;
        public VerseItem PoetryTitle1;
        public VerseItem PoetryTitle2;
        public VerseItem PoetryAuthor;

        public LoadCircle Cover; // 选中的图片 旋转的背景
        public RawImage PoetryImage; // 古诗对应的图片

        public RectTransform SliderRect;
        public TextMeshProUGUI TimeText;

        public DownEvent CloseRestButton; 

        public float MoveValue;

        // 开始休息弹窗 和 关闭休息弹窗要做的操作
        public Action ClickAction;
        
        // 需要由客户端 完成的动作
        public Action CompleteAction;
        
        /// <summary>
        /// Chosen in GetPoetryData and read once by PlayOrderPoetry during awake.
        /// </summary>
        [SerializeField] private string _poetryName; // 休息时播放的古诗 名字
        [SerializeField] private float _curTime;
        [SerializeField] private float _allTime;


        private AncientPoetryData _ancientPoetryData;
        private AudioData _audioData;

        private Tweener _slider;
        private Tweener _poetryMove;

        [SerializeField] private int _maxPoetryCount; // 能放的最多的古诗句子 显示条数
        [SerializeField] private List<PoetryContent> _poetryContents;
        [SerializeField] private List<VerseItem> _sentences;
        /// <summary>
        /// Index of the next timed entry to turn into a line; _recordIndex equals it after each
        /// added line.
        /// </summary>
        [SerializeField] private int _curIndex;
        [SerializeField] private int _recordIndex;
        /// <summary>
        /// Index of the line the next highlight step enlarges; the line before it is restored to
        /// normal.
        /// </summary>
        [SerializeField] private int _curPlayIndex;

        private float _maxSliderValue;
        private float _minSliderValue;
        private float _curSliderValue;

        private Vector2 _targetSlider;

        private List<AncientPoetryData> _poetryDatas;

        public bool IsTest;
        
        protected override void OnAwake()
        {
            Init();

            #region 进入页面 就播放古诗

            // Runs after Init, which sets _poetryName; if no poem was found this returns early.
            PlayOrderPoetry(_poetryName);

            #endregion
            
            #region 滚动条

            // The bar's x position is -150 + 303 × the elapsed fraction, so halfway through it
            // sits at 1.5.
            _maxSliderValue = 153f;
            _minSliderValue = -150f;
            _targetSlider = new Vector2(_minSliderValue, SliderRect.anchoredPosition.y);
            // Shows the full length as a countdown before playback starts.
            TimeText.text = UpdateTime((int) (_allTime - _curTime));

            #endregion
            
        }

        private void Update()
        {
            // Inspector toggle: calls Show once, then clears itself.
            if (IsTest)
            {
                Show();
                IsTest = false;
            }
        }
        
        private void Init()
        {
            
            #region 关闭按钮

            CloseRestButton.SetAction(DownCloseRestButton);

            #endregion
            
            GetPoetryData();
        }

        private void DownCloseRestButton(GameObject obj, DownEvent downEvent)
        {
            ClickAction?.Invoke();
        }

         /// <summary>
        /// 获取播放古诗需要的 名字
        /// </summary>
        private void GetPoetryData()
        {
            _poetryDatas = CommonConfigData.PoetryConfigModel.ExistPoetryDatas;
            // With no poem resources the rest screen ends this frame, once its opener has set
            // CompleteAction, and reports completion.
            if (_poetryDatas.Count == 0)
            {
                DebugBuild.LogError("根本没古诗，没法进入休息");
                this.InvokeWaitForEndOfFrame(() => { CompleteAction?.Invoke(); Destroy(gameObject); });
                return;
            }

            // Random.Range with ints excludes the upper bound, so every index is valid.
            var poetryIndex = Random.Range(0, _poetryDatas.Count);
            var name = _poetryDatas[poetryIndex].Title;
            DebugBuild.LogError("播放的古诗名:" + name);
            _poetryName = name;
        }

        #region 播放古诗

        private void PlayOrderPoetry(string peotryName)
        {
            if (_poetryDatas.Count == 0)
            {
                return;
            }
            // 配置数据
            _ancientPoetryData = ConfigManager.GetAncientPoetryData(peotryName);
            // One entry per timestamp, sorted by time; the line and highlight steps below index
            // into this list.
            _poetryContents = CinemaTool.Ins.SplitTimeInterval(_ancientPoetryData);
            // 图片加载
            SetPoetryTexture(RM.LoadAncientPoetryPicture(_ancientPoetryData.Picture));
            // 标题作者
            InitTitleAndAuthor(_ancientPoetryData);
            // 歌词
            InitSentence();

            // Rebuilds the cover spin, paused at its start angle; Play resumes it.
            Cover.RePlay();
            
            #region 音频处理

            _audioData = AudioManager.Ins.PlayAncientPoetry(_ancientPoetryData.Title);
            // Reaching the end of the audio ends the rest screen: the opener's CompleteAction
            // runs, then this object is destroyed.
            _audioData.Complete.AddListener(() =>
            {
                //  古诗播放完成后 退出休息、销毁自己
                CompleteAction?.Invoke();
                Destroy(this.gameObject);
            });

            // Audio is rewound and held paused after the current frame; it actually starts when
            // Play is called (unless Play, through Show, already started it this frame).
            this.InvokeWaitForEndOfFrame(() =>
            {
                if (_slider != null) return;
                _audioData.Source.time = 0.01f;
                _audioData.Pause(false);
            });

            #endregion
            
            #region 播放古诗需要的 时间
            
            _allTime = _audioData.Length;
            _curTime = 0f;
            
            #endregion

        }

        protected override void OnDestroying()
        {
            base.OnDestroying();
            // Releases the poem audio when the object goes away.
            _audioData?.DisposeAudio();
        }

        private void InitTitleAndAuthor(AncientPoetryData data)
        {
            // 标题字符数限制
            var title = data.Title;
            // Titles over 8 characters go on two rows: the first 5 characters, then the rest. The
            // spelling is split at its fifth '/', which lands at the start of row two and is
            // removed. "a/b/c/d/e/f/g/h/i" gives "a/b/c/d/e" and "f/g/h/i". A spelling with fewer
            // than five slashes leaves row two empty, and Remove throws.
            if (title.Length > 8)
            {
                // 标题
                var titleLine1 = title.Substring(0, 5);
                var titleLine2 = title.Substring(5, title.Length - 5);
                // 拼音
                var count = 0;
                var spellingLine1 = "";
                var spellingLine2 = "";
                for (var i = 0; i < data.TitleSpelling.Length; i++)
                {
                    if (data.TitleSpelling[i].Equals('/')) count += 1;
                    if (count < 5)
                        spellingLine1 += data.TitleSpelling[i].ToString();
                    else
                        spellingLine2 += data.TitleSpelling[i].ToString();
                }
                spellingLine2=spellingLine2.Remove(0, 1);

                //标题显示
                PoetryTitle1.SetContent(titleLine1, spellingLine1);
                PoetryTitle2.gameObject.SetActive(true);
                PoetryTitle2.SetContent(titleLine2, spellingLine2);
            }
            else
            {
                PoetryTitle1.SetContent(data.Title, data.TitleSpelling);
                PoetryTitle2.gameObject.SetActive(false);
            }

            // 作者以及时间 展示
            PoetryAuthor.SetDynasty(data.Dynasty, data.DynastySpelling);
            PoetryAuthor.SetContent(data.Author, data.AuthorSpelling);
        }

        private void SetPoetryTexture(Texture texture)
        {
            PoetryImage.texture = texture;
        }
        
        private void InitSentence()
        {
            // Three lines are shown ahead of playback; each highlight step adds one more.
            AddOneSentence();
            AddOneSentence();
            AddOneSentence();
        }

        private void AddOneSentence()
        {
            // Stops once every timed entry has a line.
            if (_curIndex == _poetryContents.Count)
            {
                return;
            }

            if (_curIndex == _recordIndex)
            {
                var verseItem = Instantiate(VersePrefab).GetComponent<VerseItem>();
                verseItem.transform.SetParent(ShowContent);
                verseItem.SetContent(_poetryContents[_curIndex].words, _poetryContents[_curIndex].spellings, true);
                _sentences.Add(verseItem);
                _recordIndex++;
            }

            _curIndex++;
        }
        
        /// <summary>
        /// 对古诗的动画播放做控制
        /// </summary>
        private void StartTweener(int index, float time)
        {
            var fromTime = time;
            if ((index) == _poetryContents.Count)
            {
                return;
            }

            _poetryMove = DOTween.To(() => fromTime, x => fromTime = x, _poetryContents[index].time,
                _poetryContents[index].time - fromTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    var nextIndex = index + 1;
                    this.StartTweener(nextIndex, _poetryContents[index].time);
                    // Scrolls the content by MoveValue per finished entry and adds the next line,
                    // so lines stay ahead of playback. The current line is enlarged and coloured,
                    // and the previous one restored.
                    ShowContent.GetRectTransform().DOAnchorPos3DY(nextIndex * MoveValue, 0.3f);
                    AddOneSentence();
                    if (nextIndex <= _poetryContents.Count)
                    {
                        _sentences[_curPlayIndex].transform.DOScale(new Vector3(1.11f, 1.11f, 1.11f), .3f);
                        _sentences[_curPlayIndex].SetBigColor();
                    }

                    if (_curPlayIndex - 1 >= 0)
                    {
                        _sentences[_curPlayIndex - 1].transform.DOScale(new Vector3(1, 1, 1), .3f);
                        _sentences[_curPlayIndex - 1].SetNormalColor();
                    }

                    _curPlayIndex++;
                });
        }

        #endregion

        public void Play()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            Cover.Play();

            #region 音频播放

            if (_audioData != null)
            {
                // The progress tween is built once, paused, then resumed below; later calls only
                // resume it.
                _audioData?.Play(0f);
                if (_slider == null)
                {
                    _allTime = _audioData.Length;
                    _curTime = 0f;
                    _slider = DOTween.To(() => _curTime, (x) => _curTime = x, _allTime, _allTime)
                        .SetEase(Ease.Linear); // 进度条左进度
                    _slider.OnUpdate(() =>
                    {
                        _curSliderValue = (_maxSliderValue - _minSliderValue) * _slider.ElapsedPercentage();
                        _targetSlider.x = _minSliderValue + _curSliderValue;
                        SliderRect.SetAnchoredX(_targetSlider.x);
                        TimeText.text = UpdateTime((int) (_allTime - _curTime));
                    });
                    _slider.Pause();
                }
            }
            else
            {
                _audioData = AudioManager.Ins.PlayAncientPoetry(_ancientPoetryData.Title);
                _audioData.Complete.AddListener(null);
                _allTime = _audioData.Length;
                _curTime = 0f;
                _slider = DOTween.To(() => _curTime, (x) => _curTime = x, _allTime, _allTime)
                    .SetEase(Ease.Linear); // 进度条左进度
                _slider.OnUpdate(() =>
                {
                    _curSliderValue = (_maxSliderValue - _minSliderValue) * _slider.ElapsedPercentage();
                    _targetSlider.x = _minSliderValue + _curSliderValue;
                    SliderRect.SetAnchoredX(_targetSlider.x);
                    TimeText.text = UpdateTime((int) (_allTime - _curTime));
                });
                _slider.Pause();
            }
            _slider.Play();

            #endregion

            #region 文本移动

            // The first Play starts the chain at entry 0 and resets the scroll; later calls resume
            // the running step.
            if (_poetryMove != null)
            {
                _poetryMove.Play();
            }
            else
            {
                StartTweener(0, 0);
                ShowContent.GetRectTransform().anchoredPosition3D = Vector3.zero;
            }

            #endregion

           
        }

        public void Pause()
        {
            Cover.Pause();
            // _slider is used unchecked, so Pause needs Play to have run first.
            _slider.Pause();
            _audioData?.Pause(false);

            if (_poetryMove != null)
            {
                _poetryMove.Pause();
            }

            GC.Collect();
        }

        /// <summary>
        /// Formats seconds as a negative countdown with two-digit minutes and seconds: 125 gives
        /// "-02:05", and 3605 gives "-60:05".
        /// </summary>
        private string UpdateTime(int inputTime)
        {
            var min = inputTime / 60;
            var second = inputTime % 60;
            var minStr = min < 10 ? "0" + min : min.ToString();
            var secondStr = second < 10 ? "0" + second : second.ToString();
            return "-" + minStr + ":" + secondStr;
        }


        public void Show()
        {
            // With no poem the screen is already ending, so nothing starts.
            if (_poetryDatas.Count == 0)
            {
                return;
            }

            // Turning the close button off and on runs its OnDisable and OnEnable callbacks before
            // playback.
            CloseRestButton.enabled = false;
            CloseRestButton.enabled = true;
            Play();
        }
    }
}
