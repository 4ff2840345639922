using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// Touch joystick state read by movers such as PlayerMove: a short press is a tap, a second tap
    /// soon after is a double click, and a longer hold is a move until release.
    /// </summary>
    public class JoystackCc : MonoBehaviour
    {
        public bool isCanTap = true;
        public bool isMoveStart;
        public bool isTapStart;
        public bool isDoubleClickStart;

        public float TapTime = 0.2f;
        public float DoubleClickTime = 0.3f;

        private float _downTime;
        private float _lastTapTime = float.MinValue;
        private bool _pressed;

        void Update()
        {
            bool down = Input.GetMouseButton(0);
            if (down && !_pressed)
            {
                _downTime = Time.time;
            }
            else if (down)
            {
                isMoveStart = Time.time - _downTime > TapTime;
            }
            else if (_pressed)
            {
                if (!isMoveStart && isCanTap)
                {
                    if (Time.time - _lastTapTime < DoubleClickTime) isDoubleClickStart = true;
                    else isTapStart = true;
                    _lastTapTime = Time.time;
                }
                isMoveStart = false;
            }
            _pressed = down;
        }
    }

    /// <summary>
    /// A joystick of which a scene may hold several.
    /// </summary>
    public class JoystackCcNotUnique : JoystackCc
    {
    }
}
