/*
 * Lets child components receive their ScrollPanel, which calls SetScroll on each during its Start.
 */
using UnityEngine.UI;

namespace Talmenix.Uno.Lib{
    public interface IScrollController
    {
        /// <summary>
        /// 优先级，值越小优先级越高
        /// </summary>
        int Priority { get; }
        void SetScroll(ScrollPanel scroll);
    }
}
