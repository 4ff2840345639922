// Stand-in for UnityEngine.Input and KeyCode: mouse and keys as the host feeds them (UnityEngine.StandIn.Player.Input).
using UnityEngine.StandIn;
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition => Player.Input.mousePosition;
        public static bool GetMouseButton(int button) => Player.Input.mouseButtons.Contains(button);
        public static bool GetMouseButtonDown(int button) => Player.Input.mouseDown.Contains(button);
        public static bool GetKey(KeyCode key) => Player.Input.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Player.Input.keyDown.Contains(key);
        public static bool multiTouchEnabled { get; set; } = true;
    }
    /// <summary>
    /// Unity's KeyCode has many more members; those here keep Unity's values.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, A = 97, D = 100, F = 102, S = 115 }
}
