/*
 * Unity IMGUI overlay that draws a SectionedFileStream's layout as five rows, each covering one
 * fifth of the file's bytes. Each OnGUI pass takes a fresh snapshot from GetDebugInfo, draws
 * non-overlapping parts green and then overlapping ones red on top, then draws recent read and
 * write actions that fade out over readWriteFadeTime. The stream binds the drawer through
 * SetTarget when it is assigned to the stream's Debugger property, and it reports through OnAction
 * from its positional Read and Write. A button row changes the label mode, toggles automatic
 * cycling, offers drag handles for scale and position, and has a close button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Talmenix.Uno.Downloading {
    public class SectionedFileStreamDebugDrawer : MonoBehaviour, ISectionedFileStreamDebugger {
        /// <summary>
        /// Sizes are written for a 720-pixel-tall screen and scaled by Screen.height / 720;
        /// BOX_SIZE is the width of a hover label in those units.
        /// </summary>
        private const int REF_HEIGHT = 720;
        private const int BOX_SIZE = 300;

        public Vector2 viewPortAnchor = new Vector2(0.1f, 0.1f);
        [Range(.01f, 5f)] public float scale = 1f;
        [Range(.5f, 5f)] public float widthSize = 1f;

        public enum TextMode {
            Index,
            Start,
            StartPercent,
            Size,
            SizePercent
        }

        public TextMode textMode = TextMode.Index;
        public bool textModeShuffle = true;
        public float shuffleInterval = 3f;

        public string extraInfo;

        public float readWriteFadeTime = 3f;

        private readonly IList<DebugActionInfo> _actionList = new List<DebugActionInfo>();

        private SectionedFileStream _target;

        private float _pixScale = 1f;
        private Vector2 _mousePos;
        private GUIStyle _extraStyle;
        private GUIStyle _textStyle;
        private GUIStyle _btnStyle;
        private GUIStyle _boxStyle;
        private GUIStyle _bgStyle;

        private IList<DebugSectionInfo> _infoList;

        private int _guiMode;
        private Vector2 _guiMousePos;
        private float _guiLastScale;
        private Vector2 _guiMovOffset;
        private Vector2 _guiLastMovOffset;

        /// <summary>
        /// At a 1080-pixel screen height, _pixScale is 1.5, so with scale 1, Pix(10) gives 15.
        /// </summary>
        private float Pix(float size) {
            return _pixScale * size * scale;
        }

        private void Awake() {
            // Every shuffleInterval seconds, per the arguments given here, the label mode advances
            // by one while textModeShuffle is on, wrapping through ChangeTextMode; the interval is
            // read only once, in Awake.
            TimerSystem.Interval(this, shuffleInterval, i => {
                if (textModeShuffle) { ChangeTextMode((int)textMode + 1); }
            });
            
        }
        
        private void OnGUI() {
            // Styles are built on the first OnGUI call and reused. The background is a 1x1 white
            // texture, so DrawRect can tint it to any colour through GUI.color.
            if (_textStyle == null) {
                _textStyle = new GUIStyle();
                _textStyle.alignment = TextAnchor.MiddleLeft;

                _extraStyle = new GUIStyle();
                _extraStyle.wordWrap = true;
                _extraStyle.alignment = TextAnchor.UpperLeft;

                _btnStyle = new GUIStyle("button");

                _boxStyle = new GUIStyle("box");
                _boxStyle.alignment = TextAnchor.MiddleCenter;

                _bgStyle = new GUIStyle();
                var bg = new Texture2D(1, 1);
                bg.SetPixel(0, 0, new Color(1f, 1f, 1f));
                bg.wrapMode = TextureWrapMode.Repeat;
                bg.Apply();
                _bgStyle.normal.background = bg;
            }

            _pixScale = Screen.height / (float)REF_HEIGHT;

            // The anchor is a fraction of the reference height and the drag offset is added on
            // top; at 720 pixels and scale 1, the panel is 383 wide and 158 tall.
            Rect rect = new Rect {
                x = viewPortAnchor.x * REF_HEIGHT * _pixScale + _guiMovOffset.x,
                y = viewPortAnchor.y * REF_HEIGHT * _pixScale + _guiMovOffset.y,
                width = Pix(375 * widthSize + 8),
                height = Pix(154 + 4),
            };

            Rect bgRect = rect;

            rect.x += Pix(5);
            rect.y += Pix(5);
            rect.width -= Pix(8);
            rect.height -= Pix(8);

            // The inner height is split into six rows: five for the file map, at 0 to 5h, and one
            // for the buttons, at 5h.
            float h = rect.height / 6;

            float lineOffset = 0;
            float extraOffset = 5 * h;
            float extraHeight = 4;

            // The extra text is measured at the inner width and placed between the map and the
            // buttons, pushing the buttons down by its height.
            if (!string.IsNullOrEmpty(extraInfo)) {
                extraHeight = _extraStyle.CalcHeight(new GUIContent(extraInfo), rect.width);

                rect.height += extraHeight;

                extraOffset += extraHeight;
            }

            bgRect.height += extraHeight;

            DrawRect(bgRect, new Color(1f, 1f, 1f, .5f));

            if (_target == null) {
                var oldColor = GUI.color;
                GUI.color = Color.black;
                GUI.Label(rect, "请设置target");
                GUI.color = oldColor;

                return;
            }

            _infoList = _target.GetDebugInfo().ToList();

            if (_infoList == null) {
                return;
            }

            // Font sizes follow the row height, so they scale with both the screen and scale.
            _textStyle.fontSize = (int)(h * 2 / 3);

            _extraStyle.fontSize = (int)(h / 2);

            _btnStyle.fontSize = _extraStyle.fontSize;

            _boxStyle.fontSize = _btnStyle.fontSize;

            long fileEnd = _target.Length - 1;

            // Green parts are drawn first so that the red overlapping parts end up on top.
            for (int i = _infoList.Count; i-- > 0;) {
                var info = _infoList[i];

                if (!info.overflowed) {
                    DrawSection(info, rect, h, fileEnd, Color.green);
                }
            }

            for (int i = _infoList.Count; i-- > 0;) {
                var info = _infoList[i];

                if (info.overflowed) {
                    DrawSection(info, rect, h, fileEnd, Color.red);
                }
            }

            var now = DateTime.Now;

            // Actions are appended in call order, so the oldest are removed from the front; the
            // newest is always kept. The age is truncated to whole seconds, so with a fade time of
            // 3, an action aged 3.9 s stays.
            while (_actionList.Count > 1 &&
                   (int)(now - _actionList[0].time).TotalSeconds > readWriteFadeTime) {
                _actionList.RemoveAt(0);
            }

            for (int i = _actionList.Count; i-- > 0;) {
                var info = _actionList[i];
                Color c = Color.magenta;

                switch (info.action) {
                    case SectionDebugFlag.Read:
                        c = Color.yellow;
                        break;
                    case SectionDebugFlag.Write:
                        c = Color.blue;
                        break;
                }

                // The alpha falls linearly, so a fade time of 3 and an age of 1.5 s give 0.5. The
                // newest action keeps at least 0.1 so that it stays visible.
                c.a = 1f - (float)(now - info.time).TotalSeconds / readWriteFadeTime;

                if (i == _actionList.Count - 1) {
                    c.a = Mathf.Max(.1f, c.a);
                }

                DrawSection(info, rect, h, fileEnd, c);
            }

            if (!string.IsNullOrEmpty(extraInfo)) {
                float eh = 5 * h;

                Rect extraRect = new Rect();
                extraRect.min = rect.position + new Vector2(0, eh);
                extraRect.max = rect.position + new Vector2(rect.width, eh + extraHeight);

                var oldColor = GUI.color;
                GUI.color = Color.black;

                GUI.Label(extraRect, extraInfo, _extraStyle);
                GUI.color = oldColor;
            }

            Event e = Event.current;
            // Clicking "<" or "SH" clears this, so the click does not move the hover point kept in
            // _mousePos.
            bool useMouseAction = true;

            // lineOffset is advanced inside the initializer, so each control's right edge becomes
            // the cursor for the next one, with Pix(4) gaps between them.
            Rect btnRect = new Rect {
                min = rect.position + new Vector2(lineOffset, extraOffset),
                max = rect.position + new Vector2(lineOffset += h, extraOffset + h)
            };

            if (GUI.Button(btnRect, "<", _btnStyle)) {
                ChangeTextMode((int)textMode - 1);
                useMouseAction = false;
            }

            lineOffset += Pix(4);

            btnRect = new Rect {
                min = rect.position + new Vector2(lineOffset, extraOffset),
                max = rect.position + new Vector2(lineOffset += h * 1.5f, extraOffset + h)
            };

            if (GUI.Button(btnRect, "SH:" + (textModeShuffle ? "Y" : "N"), _btnStyle)) {
                textModeShuffle = !textModeShuffle;
                useMouseAction = false;
            }

            lineOffset += Pix(4);

            btnRect = new Rect {
                min = rect.position + new Vector2(lineOffset, extraOffset),
                max = rect.position + new Vector2(lineOffset += h, extraOffset + h)
            };

            if (GUI.Button(btnRect, ">", _btnStyle)) {
                ChangeTextMode((int)textMode + 1);
            }

            lineOffset += Pix(4);

            btnRect = new Rect {
                min = rect.position + new Vector2(lineOffset, extraOffset),
                max = rect.position + new Vector2(lineOffset += h * 1.5f, extraOffset + h)
            };

            var sizeRect = btnRect;

            GUI.Box(sizeRect, "SCL", _boxStyle);

            // A drag that starts inside the SCL box enters mode 1 and records the mouse position
            // and scale; MOV does the same for mode 2. MouseUp resets the mode to 0.
            if (sizeRect.Contains(e.mousePosition) && _guiMode == 0 && e.type == EventType.MouseDrag) {
                _guiMode = 1;
                _guiMousePos = e.mousePosition;
                _guiLastScale = scale;
            }

            lineOffset += Pix(4);

            btnRect = new Rect {
                min = rect.position + new Vector2(lineOffset, extraOffset),
                max = rect.position + new Vector2(lineOffset += h * 1.5f, extraOffset + h)
            };

            var movRect = btnRect;

            GUI.Box(movRect, "MOV", _boxStyle);

            lineOffset += Pix(4);

            btnRect = new Rect {
                min = rect.position + new Vector2(lineOffset, extraOffset),
                max = rect.position + new Vector2(lineOffset += h, extraOffset + h)
            };

            if (GUI.Button(btnRect, "X", _boxStyle)) {
                enabled = false;
            }

            if (movRect.Contains(e.mousePosition) && _guiMode == 0 && e.type == EventType.MouseDrag) {
                _guiMode = 2;
                _guiMousePos = e.mousePosition;
                _guiLastMovOffset = _guiMovOffset;
            }

            if (e.type == EventType.MouseUp) {
                _guiMode = 0;

                if (useMouseAction) {
                    _mousePos = e.mousePosition;
                }
            }

            if (e.isMouse && e.type == EventType.MouseDrag) {
                if (_guiMode == 1) {
                    Vector2 d = e.mousePosition - _guiMousePos;
                    // The sign follows the horizontal direction and the size is the drag length
                    // times 1.5 over the screen diagonal; on 1920x1080, with a diagonal of about
                    // 2203, a 220-pixel drag to the right adds about 0.15.
                    float a = d.x < 0 ? -1 : 1;

                    a *= d.magnitude * 1.5f /
                         Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);

                    scale = _guiLastScale + a;
                } else if (_guiMode == 2) {
                    // The offset is the one saved when the drag started plus the mouse's travel,
                    // so the panel follows the cursor without drifting.
                    _guiMovOffset = _guiLastMovOffset + e.mousePosition - _guiMousePos;
                }

                // Updated during any drag so that the hover labels in DrawSection follow the
                // mouse.
                _mousePos = e.mousePosition;
            }
        }

        private void ChangeTextMode(int val) {
            // Wraps into 0..4, one value for each of the five TextMode members; -1 becomes 4 and 5
            // becomes 0.
            while (val < 0) {
                val += 5;
            }

            while (val >= 5) {
                val -= 5;
            }

            textMode = (TextMode)val;
        }

        private void DrawSection(DebugBaseInfo i, Rect rect, float height, long fileEnd, Color color) {
            // A start that falls within one pixel of the right edge is moved to the start of the
            // next row.
            var pl = GetDrawPos(i.startPos, fileEnd, rect.width, height);

            if (rect.width - pl.x < 1) {
                pl.x = 0;
                pl.y += height;
            }

            var pr = GetDrawPos(i.startPos + i.length - 1, fileEnd, rect.width, height);

            Rect[] rs;

            // The number of row breaks between the start and the end. The first rectangle runs
            // from the start to the right edge, middle rows are full width, and the last runs from
            // the left edge to the end; all are kept in rs for the hover test.
            int lineCount = (int)((pr.y - pl.y + 0.01f) / height);

            if (lineCount > 0) {
                float w2 = rect.width;
                float h2 = pl.y;

                rs = new Rect[lineCount + 1];
                rs[0] = new Rect {
                    min = rect.position + new Vector2((int)pl.x, (int)pl.y),
                    max = rect.position + new Vector2((int)w2 - 1, (int)(h2 + height) - 1)
                };

                DrawRect(rs[0], color);

                for (int l = lineCount; l-- > 0;) {
                    if (l == 0) {
                        w2 = 0;
                        h2 = pr.y;

                        rs[lineCount] = new Rect {
                            min = rect.position + new Vector2((int)w2, (int)h2),
                            max = rect.position + new Vector2((int)pr.x - 1, (int)(pr.y + height) - 1)
                        };

                        DrawRect(rs[rs.Length - 1], color);
                    } else {
                        rs[lineCount - l] = new Rect {
                            min = rect.position + Vector2.up * (int)(pl.y + (lineCount - l) * height),
                            max = rect.position + new Vector2((int)rect.width - 1,
                                                     (int)(pl.y + (lineCount - l + 1) * height) - 1)
                        };

                        DrawRect(rs[lineCount - l], color);
                    }
                }
            } else {
                Rect r = new Rect {
                    min = rect.position + new Vector2((int)pl.x, (int)pl.y),
                    max = rect.position + new Vector2((int)pr.x - 1, (int)(pr.y + height) - 1)
                };

                DrawRect(r, color);
                rs = new[] { r };
            }

            var csi = i as DebugSectionInfo;

            if (csi != null) {
                // Draws a two-pixel translucent marker at the byte just before the part stream's
                // current Position, measured from the part's start.
                var cp = GetDrawPos(Mathf.Max(0, csi.startPos + csi.curPos - 1), fileEnd, rect.width, height);

                Color tColor = Color.black;
                tColor.a = 0.2f;

                Rect r = new Rect {
                    min = rect.position + new Vector2((int)cp.x - 1, (int)cp.y),
                    max = rect.position + new Vector2((int)cp.x + 1, (int)(cp.y + height) - 1)
                };

                DrawRect(r, tColor);

                // The label appears for whichever drawn piece contains the last recorded mouse
                // point.
                foreach (var rr in rs) {
                    if (rr.Contains(_mousePos)) {
                        ShowInfo(csi, rr);
                    }
                }
            }
        }

        private Vector2 GetDrawPos(float x, float xMax, float width, float height) {
            // Dividing by Length normalizes to 0..1. With Length 1000, byte 450 gives 0.45, which
            // is row 2, and the remainder of 0.05 puts it a quarter of the way across.
            x /= xMax + 1; // xMax is the last byte

            // Kept to the fifth row: in a file past 2^24 bytes the float sum rounds, and the last byte comes out as 1.
            float y = Mathf.Min((int)(x / 0.2f), 4) * height;

            x %= 0.2f;
            x = x / 0.2f * width;

            return new Vector2(x, y);
        }

        private void ShowInfo(DebugSectionInfo i, Rect rect) {
            var oldColor = GUI.color;
            GUI.color = Color.black;

            // The label rectangle keeps the piece's origin but gets a fixed width, so longer text
            // is not clipped to a narrow piece.
            rect.width = Pix(BOX_SIZE);
            string val;

            switch (textMode) {
                case TextMode.Index:
                    val = "#" + _infoList.IndexOf(i);
                    break;
                case TextMode.Start:
                    val = "<" + i.startPos;
                    break;
                case TextMode.StartPercent:
                    // A part starting at 250 in a 1000-byte file shows "<25.0%".
                    val = "<" + (i.startPos * 100f / _target.Length).ToString("F1") + "%";
                    break;
                case TextMode.Size:
                    val = "[" + i.length + "]";
                    break;
                case TextMode.SizePercent:
                    val = "[" + (i.length * 100f / _target.Length).ToString("F1") + "%]";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            GUI.Label(rect, val, _textStyle);

            GUI.color = oldColor;
        }

        private void DrawRect(Rect rect, Color color) {
            var oldColor = GUI.color;
            // GUI.color tints the white background texture, so one style draws every colour.
            GUI.color = color;
            GUI.Box(rect, GUIContent.none, _bgStyle);
            GUI.color = oldColor;
        }

        public void SetTarget(SectionedFileStream target) {
            // Called from the stream's Debugger setter; null detaches the drawer, and OnGUI then
            // shows a prompt instead of the map.
            _target = target;
        }

        public void OnAction(DebugActionInfo actionInfo) {
            // Entries are only appended here; OnGUI trims the old ones.
            _actionList.Add(actionInfo);
        }
    }
}
