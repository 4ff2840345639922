/*
 * Debug panel that is created from a prefab on first Instance access and lists buttons in a
 * LoopScrollRect. Outside debug builds, Init only names the objects, and AddButton, SetColor,
 * SetDontDestroyOnLoad and RemoveButton each return early. Callers chain AddButton with SetColor
 * and SetDontDestroyOnLoad. New entries wait in a pending list until the next Update moves them
 * into ButtonDatas and calls Refresh. Slot 0 is an expand/retract toggle, a scene unload drops
 * entries not marked to survive, and a four-step gesture through UpdateGestureDirection shows or
 * hides the canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UtilityTools.Project.Base
{
    public class CheatButton : MonoBehaviour
    {
        private static CheatButton _instance;
        public static CheatButton Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed panel as null, and
                // OnDestroy clears the field, so the next access builds and initialises a fresh
                // panel.
                if (_instance == null)
                {
                    _instance = Instantiate(RM.Resources.Load<GameObject>("CommonUI/Normal/CheatButton", new[] { ".prefab" })).GetComponent<CheatButton>();
                    _instance.Init();
                }

                return _instance;
            }
        }

        public GameObject Canvas;

        public LoopScrollRect.LoopScrollRect LoopScrollRect;

        /// <summary>
        /// Each value is cast to int to index Colors, so the prefab's Colors list must follow this
        /// order.
        /// </summary>
        public enum ButtonColor
        {
            Red = 0,
            Yellow,
            Green,
            Blue
        }

        public List<Color> Colors;

        private bool _isDebugBuild;

        /// <summary>
        /// Slot 0 holds the expand/retract toggle: Init seeds it with _expand, and Retract and
        /// Expand swap only that slot.
        /// </summary>
        public List<ButtonData> ButtonDatas;

        /// <summary>
        /// Buttons queued this frame. SetColor and SetDontDestroyOnLoad edit only these entries, so
        /// they work when chained right after AddButton but do nothing once Update has moved the
        /// entry.
        /// </summary>
        private List<ButtonData> _waitAddButtonDatas;
 
        /// <summary>
        /// While retracted, Refresh shows only the toggle row, whatever ButtonDatas holds.
        /// </summary>
        private bool _isRetract = true;
        private bool _isShow = true;

        private ButtonData _retract;
        private ButtonData _expand;

        /// <summary>
        /// How many gesture steps have matched so far; it is 0 to 3 between calls.
        /// </summary>
        private int _directionIndex = 0;

        private void Init()
        {
            _isDebugBuild = Utility.IsDebugBuild;
            gameObject.name = "[CheatButton]";
            Canvas.name = "[CheatButtonCanvas]";
            
            if (_isDebugBuild)
            {
                gameObject.DontDestroyOnLoad();
                
                Canvas.SetActive(_isShow);
                
                SceneManager.sceneUnloaded += SceneUnloaded;

                _retract = new ButtonData()
                {
                    Name = "收起",
                    Color = ButtonColor.Red,
                    IsDontDestroyOnLoad = true,
                    Action = Retract,
                };
                _expand = new ButtonData()
                {
                    Name = "展开",
                    Color = ButtonColor.Red,
                    IsDontDestroyOnLoad = true,
                    Action = Expand,
                };

                _waitAddButtonDatas = new List<ButtonData>();
                ButtonDatas = new List<ButtonData>
                {
                    _expand
                };

                Refresh();
            }
        }

        #region Public

        public void Show()
        {
            _isShow = true;
            Canvas.SetActive(_isShow);
        }

        public void Hide()
        {
            _isShow = false;
            Canvas.SetActive(_isShow);
        }

        /// <summary>
        /// Steps must arrive in order: UP or DOWN, then RIGHT or LEFT, then UP_RIGHT or UP_LEFT,
        /// then DOWN_RIGHT or DOWN_LEFT. A wrong direction resets progress to 1 if it is UP or
        /// DOWN, because that can begin a new sequence; any other wrong direction resets it to 0.
        /// For example, UP, LEFT, UP_LEFT, DOWN_RIGHT toggles the canvas, while UP followed by DOWN
        /// leaves progress at 1.
        /// </summary>
        public void UpdateGestureDirection(EightDirectionType eightDirectionType)
        {
            _directionIndex++;
            if (_directionIndex == 1 && !(eightDirectionType is EightDirectionType.UP or EightDirectionType.DOWN))
            {
                _directionIndex = 0;
            }
            else if (_directionIndex == 2 && !(eightDirectionType is EightDirectionType.RIGHT or  EightDirectionType.LEFT))
            {
                _directionIndex = (eightDirectionType is EightDirectionType.UP or EightDirectionType.DOWN)?1:0;
            }
            else if (_directionIndex == 3 && !(eightDirectionType is EightDirectionType.UP_RIGHT or  EightDirectionType.UP_LEFT))
            {
                _directionIndex = (eightDirectionType is EightDirectionType.UP or EightDirectionType.DOWN)?1:0;
            }
            else if (_directionIndex == 4 && !(eightDirectionType is EightDirectionType.DOWN_RIGHT or EightDirectionType.DOWN_LEFT))
            {
                _directionIndex = (eightDirectionType is EightDirectionType.UP or EightDirectionType.DOWN)?1:0;
            }

            if (_directionIndex == 4)
            {
                _isShow = !_isShow;
                Canvas.SetActive(_isShow);
                _directionIndex = 0;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Only the shown row count changes here; the other entries stay in ButtonDatas and
        /// reappear on Expand.
        /// </summary>
        private void Retract()
        {
            ButtonDatas.RemoveAt(0);
            ButtonDatas.Insert(0, _expand);
            _isRetract = true;

            Refresh();
        }

        private void Expand()
        {
            ButtonDatas.RemoveAt(0);
            ButtonDatas.Insert(0, _retract);
            _isRetract = false;

            Refresh();
        }

        private void SceneUnloaded(Scene scene)
        {
            // Walks backwards so that RemoveAt does not shift entries not yet visited. Pending
            // entries are untouched and still join on the next Update.
            for (int i = ButtonDatas.Count - 1; i >= 0; i--)
            {
                if (!ButtonDatas[i].IsDontDestroyOnLoad)
                {
                    ButtonDatas.RemoveAt(i);
                }
            }

            Refresh();
        }

        #endregion

        #region  Public

        /// <summary>
        /// Returns this for chaining. A name already in ButtonDatas is ignored, but the check skips
        /// pending entries, so the same name added twice before Update appears twice. New entries
        /// are red and are dropped on the next scene unload unless marked to survive.
        /// </summary>
        public CheatButton AddButton(string buttonName, System.Action action)
        {
            if (!_isDebugBuild || IsExist(buttonName))
            {
                return this;
            }

            var buttonData = new ButtonData()
            {
                Name = buttonName,
                Color = ButtonColor.Red,
                Action = action,
                IsDontDestroyOnLoad = false
            };
            _waitAddButtonDatas.Add(buttonData);
            Refresh();

            return this;
        }

        public CheatButton SetColor(ButtonColor buttonColor)
        {
            if (!_isDebugBuild|| _waitAddButtonDatas.Count == 0)
            {
                return this;
            }

            // ^1 is the most recently queued pending entry.
            _waitAddButtonDatas[^1].Color = buttonColor;
            return this;
        }

        public CheatButton SetDontDestroyOnLoad(string buttonName)
        {
            if (!_isDebugBuild || _waitAddButtonDatas.Count == 0)
            {
                return this;
            }

            // Marks the first pending entry with that name; an unknown name changes nothing.
            var buttonData =_waitAddButtonDatas.Find(data => data.Name == buttonName);

            if (buttonData != null)
            {
                buttonData.IsDontDestroyOnLoad = true;
            }

            return this;
        }

        public void RemoveButton(string buttonName)
        {
            if (!_isDebugBuild)
            {
                return;
            }

            // Searches ButtonDatas only, so a button still pending this frame is not removed.
            var index = ButtonDatas.FindIndex((n) => n.Name == buttonName);
            if (index != -1)
            {
                ButtonDatas.RemoveAt(index);
                Refresh();
            }
        }

        private bool IsExist(string buttonName)
        {
            return ButtonDatas.FindIndex((n) => n.Name == buttonName) != -1;
        }
        #endregion

        #region  Private
        
        private void Refresh()
        {
            // Each row is 168 units tall and the height caps at 768. Retracted gives 168, and
            // expanded with 3 entries gives 504. With 6 entries the height would be 1008, so it
            // caps at 768 and the rest scroll. The width stays at 160.
            var buttonNum = _isRetract ? 1 : ButtonDatas.Count;

            var sizeY = 168 * buttonNum;
            sizeY = sizeY > 768 ? 768 : sizeY;
            LoopScrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(160, sizeY);

            LoopScrollRect.totalCount = buttonNum;
            LoopScrollRect.RefillCells();
        }

        void Update()
        {
            // Pending entries are merged at most once per frame, and then the list is resized and
            // refilled.
            if (!_isDebugBuild || _waitAddButtonDatas.Count == 0)
            {
                return;
            }

            foreach (var data in _waitAddButtonDatas)
            {
                ButtonDatas.Add(data);
            }
            
            _waitAddButtonDatas.Clear();
            Refresh();
        }

        private void OnDestroy()
        {
            _instance = null;
            SceneManager.sceneUnloaded -= SceneUnloaded;
        }
        #endregion
    }
}
