/*
 * Shows a joystick at the pointer on a long-press event, unless the pointer is over UI.
 */
using UnityEngine;

namespace UtilityTools
{
    public class ShowJoystack : MonoBehaviour
    {
        public JoystackCc CurrentJoystackCc;
        public Camera UICamera;
        // Start is called before the first frame update
        void Start()
        {
         
        }

        void OnLongEvent(GameObject go)
        {
            if (UtilityTools.Utility.IsPointerOverUIObject())
            {
                return;
            }
            CurrentJoystackCc.gameObject.SetActive(true);
            // Converts the mouse position through the UI camera so this object sits under the
            // pointer in that camera's world space.
            this.transform.position = UICamera.ScreenToWorldPoint(Input.mousePosition);
        }

        void Update()
        {
            
        }
    }
}
