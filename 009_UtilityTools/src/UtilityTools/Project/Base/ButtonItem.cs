/*
 * Cell view for the cheat panel list: ScrollCellIndex binds the cell to the CheatButton entry at
 * an index, and a click plays the common click sound and then runs that entry's action.
 */
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.UI;

namespace UtilityTools.Project.Base
{
    public class ButtonItem : MonoBehaviour
    {
        private ButtonData _buttonData;

        private Image _image;
        private Text _text;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(ClickButton);
            _image = GetComponent<Image>();
            _text = GetComponentInChildren<Text>();
        }

        private void ScrollCellIndex(int index)
        {
            _buttonData = CheatButton.Instance.ButtonDatas[index];
            // The enum value is cast to an index into Colors, so Colors needs one entry per
            // ButtonColor, in enum order.
            _image.color = CheatButton.Instance.Colors[(int)_buttonData.Color];
            _text.text = _buttonData.Name;
        }

        private void ClickButton()
        {
            MonoSingleton<AudioManager>.Ins.PlayCommonClick();
            _buttonData.Action?.Invoke();
        }
    }
}
