/*
 * Builds and runs a pixel jigsaw. Init loads a sub-level's config and picture, CreateSubQuads
 * turns every pixel that is opaque enough into a coloured quad in a row/column grid, and a
 * PuzzlePartDirector carves that grid into pieces for each configured number. SetAllPuzzlePart
 * then either restores saved piece states or randomly assigns show types and stars, shrinks the
 * parent transform until every piece fits inside the limit markers, and links neighbouring pieces.
 * During play, FinishPuzzleByPlayer advances shared counters that drive star rewards, periodic
 * writing prompts and the end-of-level check, and it saves progress after each finish and on app
 * pause. Init must run before any gameplay method, because they read the config and part list it
 * sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmenix.Uno;
using Talmenix.Uno.Lib;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UtilityTools;
using UtilityTools.Project.Base;
using AudioManager = UtilityTools.Project.Base.AudioManager;
using Object = System.Object;
using Random = UnityEngine.Random;
using SAudioKeys = UtilityTools.Project.Base.AudioKeys.Sound;
using BAudioKeys = UtilityTools.Project.Base.AudioKeys.BGM;

namespace MathStartNum
{
    /// <summary>
    /// 拼图逻辑
    /// </summary>
    public class PuzzlePictureManager : UtilityTools.MonoSingleton<PuzzlePictureManager>
    {
        /// <summary>
        /// Pixels of the level texture as GetPixels returns them, read in CreateSubQuads at index
        /// column + row * width.
        /// </summary>
        private Color[] _colors;
        private Material TarMaterial;
        private Texture2D _texture2D;
        private Vector3 _curScale;
        /// <summary>
        /// A pixel becomes a quad only when its alpha is strictly above this value.
        /// </summary>
        public float LimitColorAlpha=0.6f;

        #region 绑定物体

        public GameObject TargetObj;
        public GameObject SubGameObject;

        #endregion

        #region 拼图部件相关信息

        /// <summary>
        /// One LrSubQuad per texture row, indexed [row][column], with null entries where the pixel
        /// was too transparent.
        /// </summary>
        private List<LrSubQuad> _subObjects;
        /// <summary>
        /// Cache of one material per exact pixel colour, so quads of the same colour share one
        /// material.
        /// </summary>
        private List<ColorMaterial> _colorMaterials;
        /// <summary>
        /// After SetAllPuzzlePart this is the director's own list object, not a copy.
        /// </summary>
        private List<PuzzlePart> _puzzleParts;
        /// <summary>
        /// This field and the next hold the same PuzzlePartDirector, seen through its two
        /// interfaces.
        /// </summary>
        private IPuzzlePartDirectorBase _puzzlePartDirectorBase;
        private IPuzzlePartDirector _puzzlePartDirector;

        public List<PuzzlePart> PuzzleParts
        {
            get { return _puzzleParts; }
        }

        #endregion

        #region 读取配置

        private PuzzleLevelConfigData _puzzleLevelConfigData;
        private PuzzleSameColor _puzzleSameColor;
        private int _lengthNum;
        private int _highNum;
        private FloatInfo _floatInfo;
        private List<NumberBase> _numberComposes;

        #endregion

        private Renderer _tarRenderer;
        private GameObjectInfoGroup _gameObjectInfoGroup;
        private GameObjectInfo _sceneObjInfo;
        private Transform _puzzleTransform;
        #region 生命周期函数

        /// <summary>
        /// The info groups and renderer are fetched first because Init and CreateSubQuads read
        /// them. The target renderer is hidden, since only the generated quads are shown. The pause
        /// listener saves progress. The cheat button finishes every part; parts already finished
        /// return early in FinishPuzzleByPlayer.
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
            EventCollect.PageBegin("场景时长-拼图"); //这个方法要尽可能靠前，往前放肯能会影响玩法的加载
            AudioMonoBehaviourExtension.PlayBGM(AudioManager.Ins,BAudioKeys.bgmSZBB003);
            _gameObjectInfoGroup = transform.GetOrAddComponent<GameObjectInfoGroup>();
            _limitObjInfo = _gameObjectInfoGroup.GetGameObjectInfoByDesc("限制");
            _sceneObjInfo = _gameObjectInfoGroup.GetGameObjectInfoByDesc("场景物件");
            _floatInfo = GetComponent<FloatInfo>();
            _tarRenderer = TargetObj.GetComponent<Renderer>();
            // Renderer.material returns this renderer's own material instance, the same one Init
            // later sets the texture on, so TarMaterial.mainTexture reads back the level picture.
            TarMaterial = _tarRenderer.material;
            _tarRenderer.enabled = false;
            _subObjects = new List<LrSubQuad>();
            _colorMaterials=new List<ColorMaterial>();
            transform.position = TargetObj.transform.position;
            PuzzlePartDirector puzzlePartDirector = new PuzzlePartDirector();
            _puzzlePartDirectorBase = puzzlePartDirector;
            _puzzlePartDirector = puzzlePartDirector;
            _numberComposes = new List<NumberBase>();
            RenderTextureCreator renderTextureCreator = gameObject.GetComponent<RenderTextureCreator>();
            renderTextureCreator.Init();
            renderTextureCreator.Create();
            NotificationManager<string>.Instance.AddEventListener(NotificationEvent.AppPause.ToString(),(string arg)=>{SaveData();});
            CheatButton.Instance.AddButton("完成当前关卡",()=>
            {
                for (int i = 0; i < _puzzleParts.Count; i++)
                {
                    FinishPuzzleByPlayer(_puzzleParts[i]);
                }
            });
        }

        private void Start()
        {
            // Reopens the sub-level that was last recorded in the model, which SaveData updates.
            Init(LazyNoMonoSingleton<PuzzleModel>.Ins.LastPuzzleSubLevel.Level,LazyNoMonoSingleton<PuzzleModel>.Ins.LastPuzzleSubLevel.SubLevel);
        }

        protected override void OnDestroying()
        {
            base.OnDestroying();
            EventCollect.PageEnd("场景时长-拼图");
        }
        /// <summary>
        /// Takes the level and sub-level from FloatInfo entries instead of the model, then runs the
        /// normal Init.
        /// </summary>
        private void TestLevel()
        {
            int Level = (int)_floatInfo.GetInfoByDesc("Level");
            int subLevel = (int) _floatInfo.GetInfoByDesc("subLevel");
            Init(Level, subLevel);
        }

        #region 拼图尺寸相关

        public float SpriteHeadSize => _floatInfo.GetInfoByDesc("精灵头像大小");
        private float MAXPuzzleSize => _floatInfo.GetInfoByDesc("拼图最大");

        private float MINPuzzleSize => _floatInfo.GetInfoByDesc("拼图最小");

        #endregion
        #endregion
        /// <summary>
        /// Marks the sub-level entered, zeroes the finish counters and loads the config. It picks a
        /// background whose name contains the theme name and the level picture from the resource
        /// list. It flattens every number's part models, destroys parts left from an earlier round
        /// and then builds the grid.
        /// </summary>
        public void Init(int level, int subLevel)
        {
            LazyNoMonoSingleton<PuzzleModel>.Ins.GetSubLevelData(level,subLevel).SetEntered();
            EventCollect.Event("BBSZ009",level+"-"+subLevel,"进入数");
            _finishNum = 0;
            _starFinishNum = 0;
            _finishedPuzzleParts=new List<PuzzlePart>();
            _puzzleLevelConfigData = ConfigManager.GetPuzzleLevelConfigData(level, subLevel);
            Texture targetTextureBack = UtilityTools.MonoSingleton<PuzzleResources>.Ins.PuzzleBackTextureInfo.
                Infos.Find(texture => texture.name.Contains(_puzzleLevelConfigData.TheThemeName));
            if (targetTextureBack)
            {
                _sceneObjInfo.GetInfoByDesc("背景").GetComponent<Renderer>().material.mainTexture = targetTextureBack;
            }
            _puzzleSameColor = ConfigManager.GetCurLevelSameColors(level, subLevel);
            // Level numbers start at 1, so level 1 reads entry 0 of LevelTextureInfos.
            _tarRenderer.material.mainTexture = UtilityTools.MonoSingleton<PuzzleResources>.Ins.LevelTextureInfos[level-1].GetInfoByObjName(_puzzleLevelConfigData.LevelName);
            _texture2D = (Texture2D) TarMaterial.mainTexture;
            // The scale is set to the texture size in pixels, one unit per pixel. For example, a
            // 32x24 texture gives scale (32, 24), which CreateSubQuads reads back as 32 columns
            // and 24 rows.
            TargetObj.transform.localScale = new Vector3(_texture2D.width, _texture2D.height);
            _numberComposes.Clear();
            for (int i = 0; i < _puzzleLevelConfigData.PuzzleNumbers.Count; i++)
            {
                _numberComposes.AddRange(_puzzleLevelConfigData.PuzzleNumbers[i].PuzzlePartModels);
            }

            if (this._puzzleParts != null) //重新拼一局
            {
                for (int i = 0; i < _puzzleParts.Count; i++)
                {
                    Destroy(_puzzleParts[i].gameObject);
                }

                _puzzleParts.Clear();
            }

            CreateSubQuads();
        }

        /// <summary>
        /// Row i and column k map to the pixel at k + i * width. Each quad is centred on its cell:
        /// with width 4, column 0 sits at 0.5 - 2 = -1.5 and column 3 at 1.5. IndexX holds the row
        /// and IndexY the column, and the object is named "(row,column)".
        /// </summary>
        private void CreateSubQuads()
        {
             _colors = _texture2D.GetPixels();
            _curScale = TargetObj.transform.localScale;
            _lengthNum = (int)_curScale.x;
            _highNum = (int)_curScale.y;
            _subObjects.Clear();
            _colorMaterials.Clear();
            for (int i = 0; i < _highNum; i++)
            {
                LrSubQuad row = new LrSubQuad();
                for (int k = 0; k < _lengthNum; k++)
                {
                    // Transparent pixels still add a null entry, so every row keeps one entry per
                    // column and column indexes stay aligned across rows.
                    if (_colors[k + i * _lengthNum].a > LimitColorAlpha) //像素点不透明时
                    {
                        GameObject quadObj = Instantiate(SubGameObject, transform);
                        quadObj.name = $"({i},{k})";
                        quadObj.transform.localPosition =
                            new Vector3(k + 0.5f - (_lengthNum) / 2.0f, i + 0.5f - (_highNum) / 2.0f, 0);
                        // Colours are matched exactly. The first quad of a colour gets its
                        // material instance tinted and cached, and later quads of that colour
                        // reuse it.
                        ColorMaterial colorMaterial =
                            _colorMaterials.Find(curCol => curCol.CurColor == _colors[k + i * _lengthNum]);
                        if (colorMaterial==null)
                        {
                            colorMaterial = new ColorMaterial();
                            colorMaterial.CurColor = _colors[k + i * _lengthNum];
                            colorMaterial.CurMaterial = quadObj.GetComponent<Renderer>().material;
                            colorMaterial.CurMaterial.color = colorMaterial.CurColor;
                            _colorMaterials.Add(colorMaterial);
                        }
                        quadObj.GetComponent<Renderer>().material = colorMaterial.CurMaterial;
                        SubQuad subQuad = quadObj.GetComponent<SubQuad>();
                        var curSubBase = subQuad.CurSubBase;
                        curSubBase.Go = quadObj;
                        curSubBase.Color = _colors[k + i * _lengthNum];
                        curSubBase.IndexX = i;
                        curSubBase.IndexY = k;
                        row.SubQuads.Add(subQuad);
                    }
                    else
                    {
                        row.SubQuads.Add(null);
                    }
                }

                _subObjects.Add(row);
            }



            SetAllPuzzlePart();
        }
        /// <summary>
        /// Releases every cell and destroys the current parts through the director before carving a
        /// fresh set.
        /// </summary>
        private void SetNewPuzzlePart()
        {
            _puzzlePartDirector.ResetAllPuzzlePart();
            SetAllPuzzlePart();
        }
        /// <summary>
        /// The director creates parts for each config number in turn and fills its shared list,
        /// which is stored next. Without saved data, show types and stars are chosen at random;
        /// otherwise the saved states are applied. _puzzleTransform is then cleared so that
        /// ResetPuzzleSize starts again from the maximum scale. Neighbour links are built last,
        /// once all parts exist.
        /// </summary>
        private void SetAllPuzzlePart()
        {
            //根据配置表设置拼图
            for (int i = 0; i < _puzzleLevelConfigData.PuzzleNumbers.Count; i++)
            {
                SetPuzzlePart(_puzzleLevelConfigData.PuzzleNumbers[i].PuzzlePartModels);
            }
            _puzzleParts = _puzzlePartDirector.GetAllPuzzleParts();
            List<PuzzlePartSaveDate> puzzlePartSaveDates =
                LazyNoMonoSingleton<PuzzleModel>.Ins.GetPuzzlePartSaveDates(_puzzleLevelConfigData.Level, _puzzleLevelConfigData.SubLevel);
            if (puzzlePartSaveDates == null || puzzlePartSaveDates.Count==0) //是否有存储的本地数据，当为空时
            {
               ShowAllPuzzle();
               SetStars();
            }
            else
            {
                // The saved entries are copied into this manager's own list before the restore.
                _puzzlePartSaveDates.Clear();
                _puzzlePartSaveDates.AddRange(puzzlePartSaveDates);
                BackToLastPlay(_puzzlePartSaveDates);
            }
            _puzzleTransform = null;
            ResetPuzzleSize();
            SetNearPuzzleParts();
        }

        /// <summary>
        /// For each neighbour cell in a part's NearQuadIndex, the first other part that owns that
        /// cell is added. A part is added once for each matching entry, and cells owned by no other
        /// part add nothing.
        /// </summary>
        private void SetNearPuzzleParts()
        {
            for (int i = 0; i < _puzzleParts.Count; i++)
            {
                List<Vector2> curQuadIndex = _puzzleParts[i].NearQuadIndex;
                List<PuzzlePart> nearPuzzleParts=new List<PuzzlePart>();
                for (int k = 0; k < curQuadIndex.Count; k++)
                {
                    int IndexX = (int) curQuadIndex[k].x;
                    int IndexY = (int) curQuadIndex[k].y;
                    for (int j = 0; j < _puzzleParts.Count; j++)
                    {
                        if (j==i)
                        {
                            continue;
                        }
                        if (_puzzleParts[j].IsCurSubQuad(IndexX,IndexY))
                        {
                            nearPuzzleParts.Add(_puzzleParts[j]);
                            break;
                        }
                    }
                }

                _puzzleParts[i].NearPuzzleParts = nearPuzzleParts;
            }
        }

        /// <summary>
        /// Saved entries are matched to parts by object name. If any name is missing, the level
        /// falls back to random show types and stars and stops applying entries. Finished entries
        /// replay FinishPuzzlePart so that _finishNum and the write interval are rebuilt. Any part
        /// still not showing afterwards gets a random show type.
        /// </summary>
        private void BackToLastPlay(List<PuzzlePartSaveDate> puzzlePartSaveDates)
        {
            for (int i = 0; i < puzzlePartSaveDates.Count; i++)
            {
                PuzzlePart puzzlePart =
                    _puzzleParts.Find(part => part.name == puzzlePartSaveDates[i].Name);
                if (puzzlePart==null)
                {
                    ShowAllPuzzle();
                    SetStars();
                    Debug.Log("存储的数据出错  重置");
                    break;
                }
                puzzlePart.IsFinished = puzzlePartSaveDates[i].IsFinished;
                if (!puzzlePart.IsFinished)
                {
                    puzzlePart.ShowPuzzle(puzzlePartSaveDates[i].PuzzleShowType);
                }
                else
                {
                    puzzlePart.ShowPuzzle(puzzlePartSaveDates[i].PuzzleShowType);
                    FinishPuzzlePart(puzzlePart);
                    CheckWrite();
                }
                puzzlePart.IsStar = puzzlePartSaveDates[i].IsStar;
            }

            for (int i = 0; i < _puzzleParts.Count; i++)
            {
                if (!_puzzleParts[i].IsShowing)
                {
                    _puzzleParts[i].RandomShow();
                }
            }
            CheckFinishGame();
            
        }

        /// <summary>
        /// These four limit positions are read from the scene markers on every access, so a moved
        /// marker is picked up at the next check.
        /// </summary>
        private Vector3 LeftLimitPos => _limitObjInfo.GetInfoByDesc("左边缘").transform.position;

        private Vector3 RightLimitPos => _limitObjInfo.GetInfoByDesc("右边缘").transform.position;

        private Vector3 UpLimitPos => _limitObjInfo.GetInfoByDesc("上边缘").transform.position;

        private Vector3 DownLimitPos => _limitObjInfo.GetInfoByDesc("下边缘").transform.position;
        /// <summary>
        /// On the first call the parent of this object is scaled to MAXPuzzleSize. Each dotted-line
        /// edge of every quad that lies beyond a limit marker shrinks that parent by 0.01 on all
        /// axes, and the method calls itself again to recheck. Once the x scale is below
        /// MINPuzzleSize, a call returns at once.
        /// </summary>
        private void ResetPuzzleSize()
        {
            if (_puzzleTransform==null)
            {
                //拼图碎片的变换组件
                _puzzleTransform = this.transform.parent;
                _puzzleTransform.localScale = Vector3.one * MAXPuzzleSize;
            }
            if (_puzzleTransform.localScale.x < MINPuzzleSize)
            {
                return;
            }
            for (int i = 0; i < _puzzleParts.Count; i++)
            {
                for (int j = 0; j < _puzzleParts[i].SubQuads.Count; j++)
                {
                    // Null entries in a part's quad list are skipped.
                    if (_puzzleParts[i].SubQuads[j] == null)
                    {
                        continue;
                    }

                    if (_puzzleParts[i].SubQuads[j].LeftDottedLine[0].transform.position.x <
                        LeftLimitPos.x)
                    {
                        _puzzleTransform.localScale -= Vector3.one * 0.01f;
                        ResetPuzzleSize();
                    }
                    if (_puzzleParts[i].SubQuads[j].RightDottedLine[0].transform.position.x >
                        RightLimitPos.x)
                    {
                        _puzzleTransform.localScale -= Vector3.one * 0.01f;
                        ResetPuzzleSize();
                    }
                    if (_puzzleParts[i].SubQuads[j].DownDottedLine[0].transform.position.y <
                        DownLimitPos.y)
                    {
                        _puzzleTransform.localScale -= Vector3.one * 0.01f;
                        ResetPuzzleSize();
                    }
                    if (_puzzleParts[i].SubQuads[j].UpDottedLine[0].transform.position.y >
                        UpLimitPos.y)
                    {
                        _puzzleTransform.localScale -= Vector3.one * 0.01f;
                        ResetPuzzleSize();
                    }
                }
            }
        }

        //生成星星
        private void SetStars()
        {
            // An AllStarNum of 0 means the level has no stars. Otherwise up to that many distinct
            // parts are flagged; for example, 3 stars among 10 candidates flags 3 different parts.
            int allStarNum = _puzzleLevelConfigData.AllStarNum;
            if (allStarNum==0)
            {
                return;
            }
            // Every show type has a star effect, so any part not yet a star can be chosen.
            // Random.Range runs before the empty check, and with no candidates left the loop stops.
            List<PuzzlePart> starParts = _puzzleParts.FindAll(part => !part.IsStar);
            for (int i = 0; i < allStarNum; i++)
            {
                // Random.Range with int arguments excludes the maximum, so the index is always
                // below Count.
                int index = Random.Range(0, starParts.Count);
                if (starParts.Count==0)
                {
                    break;
                }
                starParts[index].IsStar = true;
                starParts.RemoveAt(index);
            }
        }

        /// <summary>
        /// Parts are grouped by number, and the i-th dictionary key is paired with the i-th
        /// NumShowProportions entry. Proportion is a percentage, and each show type's cap is the
        /// group size times Proportion / 100, rounded by Convert.ToInt32. For example, 10 parts
        /// with a proportion of 30 allow 3 parts of that type.
        /// </summary>
        private void ShowAllPuzzle()
        {
            Dictionary<int,List<PuzzlePart>> puzzlePartNums=new Dictionary<int, List<PuzzlePart>>();
            SetPuzzleDic(puzzlePartNums);
            List<int> keys = new List<int>(puzzlePartNums.Keys);
            List<int> puzzleShowNums=new List<int>();
            List<int> puzzleMaxCounts=new List<int>();
            for (int i = 0; i < puzzlePartNums.Count; i++)
            {
                int index=keys[i];
                puzzleShowNums.Clear();
                puzzleMaxCounts.Clear();
                int puzzleShowCount=_puzzleLevelConfigData.NumShowProportions[i].ShowProportions.Count;
                for (int j = 0; j < puzzleShowCount; j++)
                {
                    puzzleShowNums.Add(0);
                    puzzleMaxCounts.Add(Convert.ToInt32((puzzlePartNums[index].Count*0.01f)*_puzzleLevelConfigData.NumShowProportions[i].ShowProportions[j].Proportion));
                }
                ShowPuzzle(puzzlePartNums, index, puzzleShowCount, i, puzzleShowNums, puzzleMaxCounts);
            }
        }

        /// <summary>
        /// The roll runs from 0 to 100, inclusive, and proportions are subtracted in order until it
        /// reaches zero or below. For example, with proportions 30 and 70, a roll of 50 becomes 20
        /// and then -50, which picks type 1. A full type passes the choice to the next type,
        /// wrapping from the last to the first. When the loop comes back to the first full type it
        /// met, that type is used anyway, even beyond its cap.
        /// </summary>
        private void ShowPuzzle(Dictionary<int, List<PuzzlePart>> puzzlePartNums, int num, int puzzleShowCount,int numIndex,List<int> puzzleShowNums,List<int> puzzleMaxCounts)
        {
            for (int i = 0; i < puzzlePartNums[num].Count; i++)
            {
                int roll = Random.Range(0, 101);
                int firstIndex = -1;
                bool isNoUse = false;
                for (int j = 0; j < puzzleShowCount; j++)
                {
                    roll -= _puzzleLevelConfigData.NumShowProportions[numIndex].ShowProportions[j].Proportion;
                    if (roll <= 0)
                    {
                        if (puzzleShowNums[j] >= puzzleMaxCounts[j]) //超出上限
                        {
                            if (firstIndex==-1)
                            {
                                firstIndex = j;
                                isNoUse = true;
                            }
                            else
                            {
                                if (firstIndex==j)
                                {
                                    isNoUse = false;
                                }
                                else
                                {
                                    isNoUse = true;
                                }
                            }
                            if (isNoUse)
                            {
                                if (j == puzzleShowCount - 1)
                                {
                                    // j is set to -1 so that the loop's j++ restarts at type 0;
                                    // the roll is already zero or below, so the next type with
                                    // room is taken.
                                    j = -1;
                                }
                                continue;
                            }
                        }
                        puzzlePartNums[num][i]
                            .ShowPuzzle(_puzzleLevelConfigData.NumShowProportions[numIndex].ShowProportions[j]
                                .ShowType);
                        puzzleShowNums[j]++;
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// When the first config entry's Num is -1, every part goes into a single group with key
        /// -1. Otherwise parts are grouped by their MathNum, with a group created the first time
        /// each number appears.
        /// </summary>
        private void SetPuzzleDic(Dictionary<int, List<PuzzlePart>> puzzlePartNums)
        {
            //根据每个拼图部件的数字来归类
            int curNumber = -1;
            if (_puzzleLevelConfigData.NumShowProportions[0].Num==-1)
            {
                puzzlePartNums.Add(curNumber,new List<PuzzlePart>());
            }
            for (int i = 0; i < _puzzleParts.Count; i++)
            {
                if (_puzzleLevelConfigData.NumShowProportions[0].Num!=-1)
                {
                    curNumber = _puzzleParts[i].MathNum;
                    if (!puzzlePartNums.ContainsKey(curNumber))
                    {
                        puzzlePartNums.Add(curNumber, new List<PuzzlePart>());
                    }
                }
                puzzlePartNums[curNumber].Add(_puzzleParts[i]);
            }
        }

        /// <summary>
        /// The parent, colour check and grid are set again before creation. For each NumberBase,
        /// every non-null cell not yet allotted is offered as a start cell in row-major order, and
        /// the director stops once that number's cap is reached. Numbers earlier in the list
        /// therefore claim cells first.
        /// </summary>
        private void SetPuzzlePart(List<NumberBase> puzzleNumberBases)
        {
            _puzzlePartDirectorBase.SetParent(transform);
            PuzzleUtility.Ins.InitCheckColor(_puzzleLevelConfigData.IsLimitSameColor,
                _puzzleSameColor.SameColors);
            _puzzlePartDirectorBase.SetSubObjects(_subObjects);
            for (int i = 0; i < puzzleNumberBases.Count; i++)
            {
                for (int j = 0; j < _subObjects.Count; j++)
                {
                    for (int k = 0; k < _subObjects[j].SubQuads.Count; k++)
                    {
                        if (_subObjects[j].SubQuads[k]==null)
                        {
                            continue;
                        }

                        var subBase = _subObjects[j].SubQuads[k].CurSubBase;
                        if (subBase.IsAllot)
                        {
                            continue;
                        }

                        _puzzlePartDirector.SetPuzzlePart(puzzleNumberBases[i], j, k);
                    }
                }
            }
        }
        #region 游戏逻辑

        /// <summary>
        /// Incremented when a writing prompt is sent; the next prompt falls due at _writeInterval *
        /// (_writtenNum + 1) finishes.
        /// </summary>
        private int _writtenNum; //玩家拼上这个后 需要写的字
        /// <summary>
        /// The number of finishes between writing prompts, set on the first finish.
        /// </summary>
        private int _writeInterval; //几次需要写字
        private int _finishNum; //完成工作的总数 星星成功
        /// <summary>
        /// Parts finished by a flying star. They are subtracted from _finishNum before the writing
        /// threshold is compared.
        /// </summary>
        private int _starFinishNum;//完成工作的星星数量
        /// <summary>
        /// Parts already finished or targeted by a star in flight, so a second star does not pick
        /// them.
        /// </summary>
        private List<PuzzlePart> _finishedPuzzleParts;
        private GameObjectInfo _limitObjInfo;

        /// <summary>
        /// Already finished parts return early, so a second call for the same part does nothing.
        /// Finishes that come from stars pass false, which skips the writing prompt and only checks
        /// for the end of the game. Progress is saved after every finish.
        /// </summary>
        public void FinishPuzzleByPlayer(PuzzlePart puzzlePart,bool isCheckWrite=true)
        {
            if (puzzlePart.IsFinished) return;
            Instantiate(_gameObjectInfoGroup.GetGameObjectInfoByDesc("特效").GetInfoByDesc("拼图成功特效"),
                puzzlePart.transform);
            AudioMonoBehaviourExtension.PlaySound(AudioManager.Ins,SAudioKeys.sfxSZBB01001);
            FinishPuzzlePart(puzzlePart);
            puzzlePart.ShowShake();
            UseStar(puzzlePart);
            if (isCheckWrite)
            {
                CheckWriteByPlayer(puzzlePart);
            }
            else
            {
                CheckFinishGame();
            }
            SaveData();
        }
        /// <summary>
        /// On the first finish the write interval is computed. For example, 20 parts with
        /// AllWriteNum 3 gives 20 / 4 = 5. An AllWriteNum of 0 gives int.MaxValue, so the prompt
        /// never falls due.
        /// </summary>
        private void FinishPuzzlePart(PuzzlePart puzzlePart)
        {
            puzzlePart.FinishPuzzle();
            if (_finishNum == 0)
            {
                _writtenNum = 0;
                if (_puzzleLevelConfigData.AllWriteNum > 0)
                {
                    _writeInterval = _puzzleParts.Count / (_puzzleLevelConfigData.AllWriteNum + 1);
                }
                else
                {
                    _writeInterval = int.MaxValue;
                }
            }
            _finishNum++;
        }
        /// <summary>
        /// The finished part is recorded first so that it cannot be chosen as a star target. A star
        /// part loses its flag and sends 2 to 4 stars, because the int form of Random.Range
        /// excludes 5. Each target is recorded at once, and the sounds play only for the first
        /// valid target.
        /// </summary>
        private void UseStar(PuzzlePart puzzlePart)
        {
            //放星星逻辑
            if (!_finishedPuzzleParts.Contains(puzzlePart))
            {
                _finishedPuzzleParts.Add(puzzlePart);
            }
            if (puzzlePart.IsStar)
            {
                bool isPlaySound = false;
                puzzlePart.IsStar = false;
                int randomStarCount = Random.Range(2, 5); //最少随机2颗星星，最多4颗
                var helpFinishParts = _puzzleParts.MultiRange(randomStarCount, _finishedPuzzleParts.ToArray());//选择因为星星而被完成的拼图碎片
                for (int i = 0; i < helpFinishParts.Length; i++)
                {
                    if (!helpFinishParts[i].IsFinished && !_finishedPuzzleParts.Contains(helpFinishParts[i]))
                    {
                        if (!isPlaySound)
                        {
                            AudioMonoBehaviourExtension.PlaySound(AudioManager.Ins,SAudioKeys.sfxSZBB01003);
                            AudioMonoBehaviourExtension.PlaySound(AudioManager.Ins,SAudioKeys.sfxSZBB01004);
                            isPlaySound = true;
                        }
                        _finishedPuzzleParts.Add(helpFinishParts[i]);
                        var tmpStar = Instantiate(
                            UtilityTools.MonoSingleton<PuzzleResources>.Ins.EffectPrefabInfo.GetInfoByDesc("彩虹飞出"),
                            transform);
                        Vector3 pos = puzzlePart.transform.position;
                        tmpStar.transform.position = pos;
                        var index = i;
                        float distance = Vector3.Distance(helpFinishParts[i].transform.position, pos);
                        float curve=0.5f;
                        // Close targets use the configured curve instead of the default 0.5.
                        if (distance< _floatInfo.GetInfoByDesc("近距离判断"))
                        {
                            DebugBuild.LogError("近距离");
                            curve = _floatInfo.GetInfoByDesc("近距离飞Curve");
                        }
                        Vector3 flyCenter=Vector3.up;
                        // The curve bends along up when the horizontal gap is the larger one, and
                        // along right when the vertical gap is larger.
                        if (Mathf.Abs(helpFinishParts[i].transform.position.x-pos.x)< Mathf.Abs(helpFinishParts[i].transform.position.y - pos.y))
                        {
                            flyCenter = Vector3.right;
                        }
                        CurveMover.Move(tmpStar, helpFinishParts[i].transform.position, flyCenter, _floatInfo.GetInfoByDesc("星星飞的时间"), () =>
                        {
                            tmpStar.DestroySelf();
                            // The player may have finished the target while the star was flying.
                            if (helpFinishParts[index].IsFinished) return;
                            FinishPuzzleByPlayer(helpFinishParts[index],false);
                            _starFinishNum++;
                        },curve);
                    }
                }
            }
        }

        //试图写字
        private void CheckWriteByPlayer(PuzzlePart puzzlePart)
        {
            // A true result means no prompt is due, and only the end check runs. Otherwise the
            // check is repeated after 0.3 s, then _writtenNum is raised and the part's number is
            // sent with the writing event.
            if (CheckWrite())
            {
                CheckFinishGame();
                return;
            }
            CoroutineManager.CreateTask(() =>
            {
                if (CheckWrite())
                {
                    return;
                }
                _writtenNum++;
                DebugBuild.LogError("通知写字" + puzzlePart.MathNum);
                NotificationManager<string,int>.Instance.DispatchEvent("写字",puzzlePart.MathNum);
            }, 0.3f);

            // The end check runs right away, without waiting for the delayed prompt.
            WriteEnd();
        }
        
        //检查是否要写字 或者 结束游戏 并做处理 现用来检查自己继续游戏而非玩家通过正常途径拼图
        private bool CheckWrite() //检查是否需要写字 
        {
            //_finishNum-_starFinishNum当前已经完成的拼图碎片 （星星也被算作自然完成的碎片）
            if (_finishNum-_starFinishNum < _writeInterval * (_writtenNum + 1))//还需要写字 
            {
                // With an interval of 5 and no prompt sent yet, fewer than 5 non-star finishes
                // means no prompt; at 5 it returns false and a prompt falls due, and after that
                // the threshold is 10.
                return true;
            }

            if (_finishNum==_puzzleParts.Count)
            {
                return true;
            }

            // This is also true when every part is finished or already targeted by a star, so no
            // prompt is sent while the last stars are still flying.
            if (_finishedPuzzleParts.Count>=_puzzleParts.Count)
            {
                return true;
            }
            return false;
        }

        private void WriteEnd()
        {
            CheckFinishGame();
        }
        //检查游戏是否结束（是否已经全完成）
        private void CheckFinishGame()
        {
             
            // Runs only when the finish count equals the part count. The save list is emptied, the
            // sub-level is marked finished, the completion event is sent, and the tip is told
            // whether the sub-level has fewer than 3 stars.
            if (_finishNum == _puzzleParts.Count)//游戏完成
            {
                DebugBuild.LogError("游戏完成");
                ResetData();
                LazyNoMonoSingleton<PuzzleModel>.Ins.
                    SetSubLevelState(_puzzleLevelConfigData.Level,_puzzleLevelConfigData.SubLevel,PuzzleUnlockState.Finished);
                NotificationManager<string>.Instance.DispatchEvent("拼图完成");//给SceneChooseView
                UtilityTools.MonoSingleton<PuzzleEndShow>.Ins.FlyFlowers(transform.position,_puzzleLevelConfigData.RewardFlower);
                UtilityTools.MonoSingleton<PuzzleEndShow>.Ins.ShowTip(
                    LazyNoMonoSingleton<PuzzleModel>.Ins.GetSubLevelData(_puzzleLevelConfigData.Level,
                        _puzzleLevelConfigData.SubLevel).StarNum<3);
            }
        }

        #endregion

        //测试代码
        private void TestSaveData()

        {
            SaveData();
            DataSaveManager.Save();
        }
        #region 存储逻辑——根据需求，每完成小节游戏就需自动存档

        /// <summary>
        /// Reused for both restoring and saving; ResetData empties it before each save.
        /// </summary>
        private List<PuzzlePartSaveDate> _puzzlePartSaveDates = new List<PuzzlePartSaveDate>();

        //在app切换 和游戏结束时存储,获得拼图部件的信息
        private void SaveData()
        {
            // A finished level leaves the list empty, so the next visit starts fresh. The last
            // sub-level is recorded in every case, and that is what Start reopens.
            ResetData();
            if (_finishNum<_puzzleParts.Count) //游戏结束不存数据
            {
                for (int i = 0; i < _puzzleParts.Count; i++)
                {
                    PuzzlePartSaveDate puzzlePartSaveDate = new PuzzlePartSaveDate
                    {
                        Name=_puzzleParts[i].name,
                        IsStar=_puzzleParts[i].IsStar,
                        IsFinished=_puzzleParts[i].IsFinished,
                        PuzzleShowType=_puzzleParts[i].ShowType,
                    };
                    _puzzlePartSaveDates.Add(puzzlePartSaveDate);
                }
            }

              LazyNoMonoSingleton<PuzzleModel>.Ins.LastPuzzleSubLevel =
                  LazyNoMonoSingleton<PuzzleModel>.Ins.GetSubLevelData(_puzzleLevelConfigData.Level,
                      _puzzleLevelConfigData.SubLevel);
             LazyNoMonoSingleton<PuzzleModel>.Ins.LastPuzzleSubLevel.SetPuzzlePartSaveDates(_puzzlePartSaveDates);

        }

        /// <summary>
        /// The field is recreated if it is null, so callers can always clear and fill it.
        /// </summary>
        private void ResetData()
        {
            if (_puzzlePartSaveDates==null)
            {
                _puzzlePartSaveDates = new List<PuzzlePartSaveDate>();
            }
            _puzzlePartSaveDates.Clear();
        }

        
        #endregion
       
    }

    
    /// <summary>
    /// One texture row of the grid, with one entry per column and null where the pixel was too
    /// transparent.
    /// </summary>
    public class LrSubQuad
    {
        public List<SubQuad> SubQuads;

        public LrSubQuad()
        {
            SubQuads = new List<SubQuad>();
        }
    }
}
