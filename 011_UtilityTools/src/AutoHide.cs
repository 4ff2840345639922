using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// Hides its object Time seconds after StartHide, unless StopHide comes first.
    /// </summary>
    public class AutoHide : MonoBehaviour
    {
        public float Time = 5;

        public void StartHide()
        {
            CancelInvoke(nameof(Hide));
            Invoke(nameof(Hide), Time);
        }

        public void StopHide()
        {
            CancelInvoke(nameof(Hide));
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
