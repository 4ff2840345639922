/*
 * Holds one category tab of puzzle tiles. Init spawns a PicItem for each sprite of the matching
 * PicClass, and Open/Close expand or collapse the tab by tweening its width. SelectPicManage
 * drives all tabs and forwards refresh calls through them to their items.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UtilityTools.Project.Base;


namespace MathStartNum
{
    public class PicLabel : MonoBehaviour
    {
        /// <summary>
        /// Category id. Its int value becomes each item's FirstLevel, and None leaves the tab
        /// empty.
        /// </summary>
        public PicType CurrentType;

        public Transform PutNode;

        public GameObject ItemPrefab;

        public List<PicItem> PicItems;

        public Sprite SelectSprite;

        public Sprite UnSelectSprite;

        public Image LabelImage;

        public  Transform ScaleNode;

        public  LayoutElement LE;

        void Start()
        {
            // Replaces any inspector-assigned LE with this object's own LayoutElement.
            LE =this.GetComponent<LayoutElement>();
        }

        /// <summary>
        /// 更新解锁状态等
        /// </summary>
        public void UpdateState()
        {
            for (int i = 0; i < PicItems.Count; i++)
            {
                PicItems[i].UpdateState();
            }
        }

        public void UpdateStarts()
        {

            for (int i = 0; i < PicItems.Count; i++)
            {
                PicItems[i].UpdateStar();
            }

        }


        /// <summary>
        /// Works with the in-progress dot rather than SelectImage: it clears the dot in this tab,
        /// then shows it on _item, which may belong to another tab.
        /// </summary>
        public void ShowSelect(PicItem _item)
        {
            HideAllSelect();
            _item.ShowIngImage();
        }

        public void HideAllSelect()
        {
            for (int i = 0; i < PicItems.Count; i++)
            {
                PicItems[i].HideIngImage();
            }
        }

       public void Init(PicClass _picClass)
        {
            if(CurrentType == PicType.None)
            {
                return;
            }
            // SecondLevel is 1-based, so list index 0 becomes tile (type, 1). The sprite is found
            // by the config LevelName rather than by list order, and Find yields null when no
            // sprite has that name.
            for (int i = 0; i < _picClass.Sprites.Count; i++)
            {
                GameObject picItem = Instantiate(ItemPrefab);
                picItem.transform.SetParent(PutNode);
                picItem.gameObject.SetActive(true);
                PicItem picItemIns = picItem.transform.GetComponent<PicItem>();
                string currentLevelName = ConfigManager.GetPuzzleLevelConfigData((int)CurrentType, i + 1).LevelName;
                picItemIns.Init(_picClass.Sprites.Find(x => x.name == currentLevelName), (int)CurrentType, i + 1);
                // Reset because SetParent keeps the world transform and so rescales the item under
                // PutNode.
                picItemIns.transform.localScale = Vector3.one;
                PicItems.Add(picItemIns);
            }
        }


        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="isStarOpen">是加载数据的时候打开还是点击</param>
        public void Open(bool isStarOpen = false)
        {
            // Both tweens last 0.35 s: the content scales on X to 1 while the preferred width
            // grows to 602, with height staying 502. Close reverses this to 0 and 129.
            ScaleNode.transform.DOScaleX(1, 0.35f).SetEase(Ease.Linear);
            LE.DOPreferredSize(new Vector2(602, 502), 0.35f).SetEase(Ease.Linear);
            // Sound plays only for taps; a tab reopened while the scene loads stays silent. The
            // clip is destroyed first so rapid taps do not overlap.
            if (!isStarOpen)
            {
                if (CurrentType == PicType.A)
                {
                    AudioManager.Ins.DestroyAudio(AudioKeys.Sound.sfxSZBB00011_2);
                    AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00011_2);
                }
                else
                {
                    AudioManager.Ins.DestroyAudio(AudioKeys.Sound.sfxSZBB00011_2);
                    AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00011_2);
                }
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            ScaleNode.transform.DOScaleX(0, 0.35f).SetEase(Ease.Linear);
            LE.DOPreferredSize(new Vector2(129, 502), 0.35f).SetEase(Ease.Linear);
        }



        void Update()
        {

        }
    }
}
