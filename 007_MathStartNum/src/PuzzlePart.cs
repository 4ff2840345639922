/*
 * A puzzle piece on the board: it holds the grid cells it covers and decides how the piece is
 * displayed. PuzzlePartCreator fills SubQuads and calls InitShow, which hides everything. Each
 * ShowPuzzle call then picks a guide object and dotted lines for the show type. On the first call
 * that finds shown lines or cells, those are baked into combined meshes, and later calls reuse the
 * baked meshes by switching them on or off. FinishPuzzle reveals the baked cells. NearQuadIndex
 * lists the cell indices touching the piece, and ShowShake spreads a punch animation to
 * NearPuzzleParts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UtilityTools;

namespace MathStartNum
{
    /// <summary>
    /// 拼图块
    /// </summary>
    public class PuzzlePart : MonoBehaviour
    {
        public int MathNum;//拼图块的数字
        public PuzzlePartClassifyType partClassifyType;//拼图形态
        /// <summary>
        /// Order matters: ShowDottedLine treats the first and last entries as the ends of a
        /// straight piece.
        /// </summary>
        public List<SubQuad> SubQuads;//组成拼图的小块
        public PuzzleShowType ShowType;//拼图展示类型

        private Renderer _renderer;
        /// <summary>
        /// Destroyed and replaced by each ShowPuzzle call, and destroyed by FinishPuzzle.
        /// </summary>
        private GameObject _guideObj;//数字效果，底座
        //虚线
        private List<GameObject> _dottedLines;
        /// <summary>
        /// Stays null until CombineDottedLine finds at least one shown dotted line. Until then,
        /// lines are shown and hidden cell by cell.
        /// </summary>
        private MeshBakerCombine _dottedLineCombine;
        //拼图块
        private List<GameObject> _subQuadObjs;
        /// <summary>
        /// Created by the first ShowPuzzle call on a piece with cells, and left inactive until
        /// FinishPuzzle.
        /// </summary>
        private MeshBakerCombine _subQuadsCombine;
        //星星
        private bool _isStar;
        private GameObject _starEffect;
        /// <summary>
        /// The effect is created lazily on the first true value and is only switched on or off
        /// after that. Show and Guide pick the effect prefab by MathNum - 1, so MathNum 1 uses
        /// entry 0; the three number types share the prefab described as the number one.
        /// </summary>
        public bool IsStar
        {
            set
            {
                _isStar = value;
                if (_starEffect != null)
                {
                    _starEffect.SetActive(_isStar);
                }
                else
                {
                    if (_isStar)
                    {
                        switch (ShowType)
                        {
                            case PuzzleShowType.Show:
                            case PuzzleShowType.Guide:
                                _starEffect = Instantiate(MonoSingleton<PuzzleResources>.Ins.TipStarEffectPrefabInfo.InfosNoDes[MathNum-1], transform);
                                _starEffect.SetActive(true);
                                break;
                            case PuzzleShowType.Dot:
                            case PuzzleShowType.ShowNum:
                            case PuzzleShowType.DotGuide: 
                                _starEffect=Instantiate(MonoSingleton<PuzzleResources>.Ins.TipStarEffectPrefabInfo.GetInfoByDesc("数字"),transform);
                                _starEffect.SetActive(true);
                                break;
                        }
                    }
                }
            }
            get { return _isStar; }
        }

        private bool _isShowing;//是否显示

        public bool IsShowing
        {
            get { return _isShowing; }
        }

        private bool _isFinished;//格子是否完成拼图

        public bool IsFinished
        {
            set { _isFinished = value; }
            get { return _isFinished; }
        }

        private void Awake()
        {
            SubQuads = new List<SubQuad>();
            _dottedLines = new List<GameObject>();
            _subQuadObjs = new List<GameObject>();
        }

        /// <summary>
        /// Matches on the cells' own IndexX and IndexY, not on list position.
        /// </summary>
        public bool IsCurSubQuad(int indexX, int indexY)
        {
            for (int i = 0; i < SubQuads.Count; i++)
            {
                if (indexX == SubQuads[i].CurSubBase.IndexX && indexY == SubQuads[i].CurSubBase.IndexY)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computed on the first read and cached. Cells added to SubQuads after that are not
        /// reflected.
        /// </summary>
        private List<Vector2> _nearQuadIndex;
        public List<Vector2> NearQuadIndex
        {
            get
            {
                if (_nearQuadIndex != null)
                {
                    return _nearQuadIndex;
                }
                _nearQuadIndex = new List<Vector2>();
                for (int i = 0; i < SubQuads.Count; i++)
                {
                    // All eight neighbours of every cell are tried. For a lone cell at (0,0), the
                    // five entries with a negative index are dropped, leaving (1,1), (1,0) and
                    // (0,1). Indices past the far edge of the grid are not filtered. A neighbour
                    // shared by two cells of the piece is listed once for each of those cells.
                    Vector2 index = new Vector2(SubQuads[i].CurSubBase.IndexX - 1, SubQuads[i].CurSubBase.IndexY - 1);
                    CheckNearQuad(index);

                    index = new Vector2(SubQuads[i].CurSubBase.IndexX - 1, SubQuads[i].CurSubBase.IndexY + 1);
                    CheckNearQuad(index);

                    index = new Vector2(SubQuads[i].CurSubBase.IndexX + 1, SubQuads[i].CurSubBase.IndexY - 1);
                    CheckNearQuad(index);

                    index = new Vector2(SubQuads[i].CurSubBase.IndexX + 1, SubQuads[i].CurSubBase.IndexY + 1);
                    CheckNearQuad(index);

                    index = new Vector2(SubQuads[i].CurSubBase.IndexX - 1, SubQuads[i].CurSubBase.IndexY);
                    CheckNearQuad(index);

                    index = new Vector2(SubQuads[i].CurSubBase.IndexX + 1, SubQuads[i].CurSubBase.IndexY);
                    CheckNearQuad(index);

                    index = new Vector2(SubQuads[i].CurSubBase.IndexX, SubQuads[i].CurSubBase.IndexY - 1);
                    CheckNearQuad(index);

                    index = new Vector2(SubQuads[i].CurSubBase.IndexX, SubQuads[i].CurSubBase.IndexY + 1);
                    CheckNearQuad(index);
                }
                return _nearQuadIndex;
            }
        }
        
        private List<PuzzlePart> _nearPuzzleParts;
        /// <summary>
        /// Must be set before ShowShake runs on a finished piece, because ShowShake loops over it.
        /// </summary>
        public List<PuzzlePart> NearPuzzleParts
        {
            get
            {
                return _nearPuzzleParts;
            }
            set
            {
                _nearPuzzleParts = value;
            }
        }

        private void CheckNearQuad(Vector2 index)
        {
            int indexX = (int)index.x;
            int indexY = (int)index.y;
            if (indexX < 0 || indexY < 0)
            {
                return;
            }

            if (IsCurSubQuad(indexX, indexY))
            {
                return;
            }

            _nearQuadIndex.Add(index); 
        }

        /// <summary>
        /// 初始化拼图，数字一律隐藏
        /// </summary>
        public void InitShow()
        {
            SetEnableRenderSubQuads(false);
            SetActiveDottedLine(false);
        }

        public void RandomShow()
        {
            // The integer Range excludes its maximum, so the show type is one of the enum values 0
            // to 4.
            int showType = UnityEngine.Random.Range(0, 5);
            ShowPuzzle((PuzzleShowType)showType);
        }

        public void ShowPuzzle(PuzzleShowType puzzleShowType)
        {
            ShowType = puzzleShowType;

            // Earlier guide objects would otherwise pile up, because each show type creates a new
            // one.
            if (_guideObj!=null)
            {
                Destroy(_guideObj);
            }
            // Lines shown by an earlier ShowPuzzle call are hidden; the baked meshes are kept, and
            // the switch below shows the lines again for the types that have them.
            HideDottedLine();
            //根据枚举决定展示方式
            switch (ShowType)
            {
                case PuzzleShowType.Guide:
                    _guideObj = Instantiate(
                        MonoSingleton<PuzzleResources>.Ins.spriteObjectInfo.GetInfoByDesc(MathNum.ToString()),
                        transform);

                    break;
                case PuzzleShowType.DotGuide:
                    InstantiateNumGuide();
                    break;
                case PuzzleShowType.Dot:
                    ShowDottedLine();
                    break;
                case PuzzleShowType.Show:
                    _guideObj = Instantiate(
                        MonoSingleton<PuzzleResources>.Ins.spriteObjectInfo.GetInfoByDesc(MathNum.ToString()),
                        transform);
                    ShowDottedLine();
                    break;
                case PuzzleShowType.ShowNum:
                    InstantiateNumGuide();
                    ShowDottedLine();
                    break;
            }

            if (_guideObj)
            {
                _guideObj.transform.Reset();
                // The guide object is reset to the piece's origin and scaled to the picture
                // manager's sprite head size.
                _guideObj.transform.localScale = Vector3.one * MonoSingleton<PuzzlePictureManager>.Ins.SpriteHeadSize;
            }

            _isShowing = true;

            // This runs after the switch, so the baked mesh contains the lines that the switch
            // just turned on. Guide, DotGuide and Irregular pieces show no lines, so no baking
            // happens for them; a later call with a line-showing type bakes instead.
            CombineDottedLine();
            // The cells are baked on the first call only and left hidden.
            CombineSubQuads();
        }

        private void InstantiateNumGuide()
        {
            _guideObj = Instantiate(
                MonoSingleton<PuzzleResources>.Ins.NumberObjectInfo.GetInfoByDesc("数字底座"),
                transform);
            _guideObj.name = MathNum.ToString();
            GameObject numberPrefab;
            // Numbers 1 to 9 have their own prefab. Larger numbers use the two-digit prefab with
            // one digit placed under each of its first two children.
            if (MathNum<=9)
            {
                numberPrefab = MonoSingleton<PuzzleResources>.Ins.NumberObjectInfo.GetInfoByDesc(MathNum.ToString());
            }
            else
            {
                numberPrefab = MonoSingleton<PuzzleResources>.Ins.NumberObjectInfo.GetInfoByDesc("两位数");
            }

            var numberObj = Instantiate(
                numberPrefab,
                _guideObj.transform);
            numberObj.transform.localPosition = numberPrefab.transform.localPosition;
            numberObj.transform.localScale = numberPrefab.transform.localScale;
            if (MathNum>9)
            {
                // For 12, the tens digit 1 goes under child 0 and the units digit 2 under child 1.
                var shiwei = MathNum / 10;
                var gewei = MathNum % 10;
                var shiweiObj = Instantiate(MonoSingleton<PuzzleResources>.Ins.NumberObjectInfo.GetInfoByDesc(shiwei.ToString()),numberObj.transform.GetChild(0));
                var geweiObj = Instantiate(MonoSingleton<PuzzleResources>.Ins.NumberObjectInfo.GetInfoByDesc(gewei.ToString()), numberObj.transform.GetChild(1));
                shiweiObj.transform.Reset();
                geweiObj.transform.Reset();
            }
        }

        /// <summary>
        /// 完成拼图
        /// </summary>
        public void FinishPuzzle()
        {
            // Lines are hidden and the baked cell mesh is shown. If the cells were never baked,
            // the null-conditional call leaves them unshown.
            _isFinished = true;
            HideDottedLine();
            _subQuadsCombine?.SetCombineActive(true);
            Destroy(_guideObj);
        }
        
        /// <summary>
        /// 展示抖动
        /// </summary>
        public void ShowShake()
        {
            // Only finished pieces shake. The IsTweening check ends the chain between neighbours:
            // if A shakes and calls B, B's call back to A returns at once because A is still
            // tweening.
            if (_isFinished)
            {
                if (DOTween.IsTweening(transform))
                {
                    return;
                }

                // The punch uses strength 1.5, 0.7 seconds, 10 vibrations and 0.1 elasticity, and
                // the scale is then set back to one.
                transform.DOPunchScale(Vector3.one * 1.5f, .7f, 10, 0.1f).OnComplete(() =>
                {
                    transform.localScale = Vector3.one;
                });
                for (int i = 0; i < NearPuzzleParts.Count; i++)
                {
                    NearPuzzleParts[i].ShowShake();
                }
            }
        }

        private void InitCombine()
        {
            _dottedLineCombine = null;
            // Only the references are cleared; the baked objects are left to Unity.
            _subQuadsCombine = null;
        }
        
        /// <summary>
        /// 刷新子块渲染
        /// </summary>
        private void SetEnableRenderSubQuads(bool isEnable)
        {
            // Each cell's own renderer is switched off whatever isEnable is. The flag only reaches
            // the baked mesh, which is still null on the first call from InitShow.
            for (int i = 0; i < SubQuads.Count; i++)
            {
                SubQuads[i].SetEnableRender(false);
            }
            _subQuadsCombine?.SetCombineActive(isEnable);
        }

        /// <summary>
        /// 合并子块不同状态下
        /// </summary>
        private void CombineSubQuads()
        {
            // The cell list is filled once, so the cells are baked at most once.
            if (_subQuadObjs.Count==0)
            {
                for (int i = 0; i < SubQuads.Count; i++)
                {
                    _subQuadObjs.Add(SubQuads[i].gameObject);
                }
                if (_subQuadObjs.Count>0)
                {
                    _subQuadsCombine = new MeshBakerCombine(gameObject);
                    _subQuadsCombine.Combine(_subQuadObjs.ToArray(),null);
                    _subQuadsCombine.GetResultObj().SetLayer(13);
                    _subQuadsCombine.SetCombineActive(false);
                }
            }
        }

        private void SetActiveDottedLine(bool isActive)
        {
            if (isActive)
            {
                ShowDottedLine();
            }
            else
            {
                HideDottedLine();
            }
        }

        #region 虚线相关

        /// <summary>
        /// 隐藏虚线
        /// </summary>
        private void HideDottedLine()
        {
            // If lines have been baked, only the baked mesh is hidden; otherwise each cell hides
            // its own lines.
            if (_dottedLineCombine!=null)
            {
                _dottedLineCombine.SetCombineActive(false);
            }
            else
            {
                for (int i = 0; i < SubQuads.Count; i++)
                {
                    SubQuads[i].HideAllDottedLine();
                }
            }
        }

        /// <summary>
        /// 按照分块方式重新配置每个格子内虚线
        /// </summary>
        private void ShowDottedLine()
        {
            //合并优先
            if (_dottedLineCombine!=null)
            {
                _dottedLineCombine.SetCombineActive(true);
                return;
            }
            //设置方向
            if (SubQuads.Count==1)
            {
                SubQuads[0].ShowAllDottedLine();
                return;
            }
            switch (partClassifyType)
            {
                // For a three-cell piece, cell 0 is passed Right, cell 2 is passed Left, and cell
                // 1 is passed both.
                case PuzzlePartClassifyType.Lr:
                    SubQuads[0].ShowAllDottedLine(SubQuad.DottedLineType.Right);
                    SubQuads[SubQuads.Count - 1].ShowAllDottedLine(SubQuad.DottedLineType.Left);

                    for (int i = 1; i < SubQuads.Count-1; i++)
                    {
                        SubQuads[i].ShowAllDottedLine(SubQuad.DottedLineType.Left, SubQuad.DottedLineType.Right);
                    }
                    break;
                case PuzzlePartClassifyType.Ud:
                    SubQuads[0].ShowAllDottedLine(SubQuad.DottedLineType.Up);
                    SubQuads[SubQuads.Count - 1].ShowAllDottedLine(SubQuad.DottedLineType.Down);

                    for (int i = 1; i < SubQuads.Count-1; i++)
                    {
                        SubQuads[i].ShowAllDottedLine(SubQuad.DottedLineType.Up, SubQuad.DottedLineType.Down);
                    }
                    break;
                // No lines are shown for irregular pieces, so CombineDottedLine finds nothing to
                // bake.
                case PuzzlePartClassifyType.Irregular:
                    for (int i = 0; i < SubQuads.Count; i++)
                    {
                        SubQuads[i].HideAllDottedLine();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void CombineDottedLine()
        {
            // Once lines have been collected and baked, later calls skip baking.
            if (_dottedLines.Count == 0)
            {
                for (int i = 0; i < SubQuads.Count; i++)
                {
                    _dottedLines.AddRange(SubQuads[i].ShowedDottedLines);
                }
                if (_dottedLines.Count > 0)
                {
                    if (_dottedLineCombine==null)
                    {
                        _dottedLineCombine = new MeshBakerCombine(gameObject);
                    }
                    _dottedLineCombine.Combine(_dottedLines.ToArray(), null);
                    _dottedLineCombine.GetResultObj().SetLayer(13);
                    _dottedLineCombine.GetResultObj().name += "虚线";
                }
            }
        }
        #endregion

        private void OnDestroy()
        {
            InitCombine();
        }
    }
}
