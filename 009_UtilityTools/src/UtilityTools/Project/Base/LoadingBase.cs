/*
 * Base behaviour for loading screens that can pause a scene load with a rest prompt. On Start,
 * Init blocks showing the next scene. If the minutes since ParentCenterModel.StartTime are more
 * than the allowed use time, it also blocks loading and shows the UserRest panel. Otherwise it
 * calls ContinueLoading at once. When the panel closes, either because it completes or after
 * parent verification passes, loading is allowed again, the start time is reset and
 * ContinueLoading runs. Subclasses override ContinueLoading to let the next scene appear.
 */
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class LoadingBase : MonoBehaviour
    {
        private UserRest _userRest;
        private float _time;
        private bool _isInRest;

        private void Update()
        {
            if (_isInRest == false)
            {
                // Counts seconds spent on this screen and stops counting while the rest panel is
                // up.
                _time += Time.deltaTime;
            }
        }

        private void OnDestroy()
        {
        }

        void Start()
        {
            Init();
        }

        protected virtual void Init()
        {
            LoadSceneManager.IsCanShowNextScene = false;
            if (TimeUtility.GetTimeDifferenceToMinute(ParentCenterModel.StartTime) > ParentCenterModel.ParentCenterData.UseTime)
            {
                LoadSceneManager.IsCanLoadNextScene = false;
                _userRest = CommonUI.Instance.Show<UserRest>("ParentCenter/UserRest", false);
                _userRest.Show();
                _userRest.ClickAction = ClickCloseUserRest;
                _userRest.CompleteAction = CloseUserRest;
                _isInRest = true;
            }
            else
            {
                ContinueLoading();
            }

            // When the next scene is the main scene, all asset bundles are unloaded after 0.3
            // seconds, whether or not the rest panel was shown.
            if (LoadSceneManager.NextSceneName == SceneName.主场景.ToString())
            {
                MyCoroutine.Ins.InvokeWaitForSeconds(() => { Talmenix.Uno.MonoSingleton<AssetBundleManager>.Ins.UnloadAllAssetBundle(); }, 0.3f);
            }
        }

        private void ClickCloseUserRest()
        {
            // The panel is paused while verification runs. The second callback resumes it. The
            // first callback destroys it and finishes the same way as the completion path.
            _userRest.Pause();
            CommonUI.Instance.ShowParentVerification(() =>
            {
                Destroy(_userRest.gameObject);
                _isInRest = false;
                CloseUserRest();
            }, () => { _userRest.Play(); });
        }

        private void CloseUserRest()
        {
            LoadSceneManager.IsCanLoadNextScene = true;
            ParentCenterModel.SetStartTime();
            ContinueLoading();
        }

        protected virtual void ContinueLoading()
        {
        }
    }
}
