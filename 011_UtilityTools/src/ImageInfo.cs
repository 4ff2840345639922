/*
 * Stores a UI Image's sprite, color, material, raycast flag and Image.Type as indexed snapshots in
 * the inherited _list, and puts them back later. Save copies the live Image values into entry
 * index. Switch copies entry index back onto the Image. Set applies a snapshot object that does
 * not have to be in the list. Save, Switch and Set call GetImage first, so the cached Image
 * reference is filled before they read or write it. Tween and CurveMover only log the target
 * description.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace UtilityTools
{
    /// <summary>
    /// 用于切换Image的属性
    /// </summary>
    
    public class ImageInfo : AbstractInformation<ImageInfo.Information>
    {
        /// <summary>
        /// One saved appearance of the Image; desc comes from InformationBase and is what the log
        /// messages print.
        /// </summary>
        [System.Serializable]
        public class Information:InformationBase
        {
            public UnityEngine.Sprite sprite;
            public Color color;
            public Material material;
            public bool raycastTarget;
            /// <summary>
            /// Image.Type chooses how the sprite is drawn, such as simple or sliced, so it is saved
            /// next to the sprite it belongs to.
            /// </summary>
            public Image.Type type;
        }

        /// <summary>
        /// Image on this GameObject, found once by GetImage and reused on later calls.
        /// </summary>
        private Image _image;
        public Image GetImage()
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            return _image;
        }

        public override void Save(int index)
        {
            GetImage();
            _list[index].sprite = _image.sprite;
            _list[index].color = _image.color;
            _list[index].material = _image.material;
            _list[index].raycastTarget = _image.raycastTarget;
            _list[index].type = _image.type;
        }

        public override void Switch(int index)
        {
            GetImage();
            _image.sprite = _list[index].sprite;
            _image.color = _list[index].color;
            _image.material = _list[index].material;
            _image.raycastTarget = _list[index].raycastTarget;
            _image.type = _list[index].type;
        }


        /// <summary>
        /// Lets a caller apply values without storing them at an index first, for example a
        /// snapshot built in code.
        /// </summary>
        public void Set(Information informationBase)
        {
            GetImage();
            _image.sprite = informationBase.sprite;
            _image.color = informationBase.color;
            _image.material = informationBase.material;
            _image.raycastTarget = informationBase.raycastTarget;
            _image.type = informationBase.type;
        }

        public override void Tween(int index)
        {
            Debug.Log("尝试Tween到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

        public override void CurveMover(int index)
        {
            Debug.Log("尝试CurveMover到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }
    }
}
