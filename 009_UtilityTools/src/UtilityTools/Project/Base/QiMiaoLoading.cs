/*
 * Loading screen that lets the loaded scene be shown once the rest check passes or the rest panel
 * closes.
 */
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class QiMiaoLoading : LoadingBase
    {
        protected override void ContinueLoading()
        {
            base.ContinueLoading();
            LoadSceneManager.IsCanShowNextScene = true;
        }
    }
}
