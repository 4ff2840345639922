/*
 * Tags each recycled item with the data index UpdateItemPositions last assigned.
 */
using UnityEngine;

namespace Talmenix.Uno.Lib{
    public class ScrollPanelItem : MonoBehaviour 
    {
        public int DataIndex { get; internal set; }
    }
}
