/*
 * Drives the camera through sibling focus, follow, limit and drag components, mostly by toggling
 * their enabled flags, and tweens it between named CameraInfo positions keyed by plot index. Init
 * must run first, because it fetches those components and hooks the drag callback. Focus calls and
 * the start of each TweenToTarget helper stop dragging; each tween's completion moves the drag
 * camera to the new view and allows dragging again. _currentSeePlot remembers the last plot
 * tweened to, which supplies the default when -1 is passed and picks the follow offset.
 */
using System;
using DG.Tweening;
using Puzzle;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class MainCameraView : MonoBehaviour
    {
        [Header("用于调整的开放")]
        [SerializeField]
        private float _testTween到施法时间 = 0.7f;
        
        private CameraInfo _cameraInfo;

        [SerializeField]
        private DragCamera _dragCamera;

        private FocusCamera _focusCamera;
        private FollowCamera _followCamera;
        private LimitCamera _limitCamera;

        private int _currentSeePlot;

        [SerializeField]
        private Transform _dragTarget;

        [Header("不同岛的FollowCameraOffset")]
        [SerializeField]
        private Vector3[] _plotFollowOffset;

        /// <summary>
        /// Latches the first drag after IsDrag is set true, so the drag handler reconfigures the
        /// camera only once per session.
        /// </summary>
        private bool _draged = false;

        internal void Init()
        {
            _cameraInfo = GetComponent<CameraInfo>();
            _focusCamera = GetComponent<FocusCamera>();
            _followCamera = GetComponent<FollowCamera>();
            _limitCamera = GetComponent<LimitCamera>();

            // On the first drag, limits go off and follow switches to _dragTarget with the current
            // plot's offset. Follow is disabled before the target changes and re-enabled last.
            _dragCamera.DragingAction += isDraging =>
            {
                if (isDraging)
                {
                    if (!_draged)
                    {
                        _draged = true;

                        IsLimit = false;
                        SetIsFollow(false);
                        _followCamera.UpdateTarget(_dragTarget);
                        UpdateFollowPlot();
                        _followCamera.enabled = true;
                    }
                }
            };
        }

        #region 聚焦

        public bool IsFocus
        {
            get
            {
                return _focusCamera.enabled;
            }
            set
            {
                _focusCamera.enabled = value;
            }
        }

        /// <summary>
        /// Dragging stays off until IsDrag is set true or a tween finishes.
        /// </summary>
        internal void SetFocusTarget(Transform focusTarget, bool isInit = true)
        {
            _focusCamera.SetFocusTarget(focusTarget, isInit);

            _dragCamera.SetCanDrag(false);
        }

        public void FocusTarget(float fieldOfView = -1, float time = 0.75f, Action completeAction = null)
        {
            _focusCamera.FocusTarget(fieldOfView, time, completeAction);

            _dragCamera.SetCanDrag(false);
        }
        #endregion

        #region 拖拽
        public bool IsDrag
        {
            get
            {
                return _dragCamera.enabled;
            }
            // Setting true restarts the drag latch and moves the drag camera to this camera's
            // position, so dragging starts from the current view. Setting false only disables the
            // drag component.
            set
            {
                if (!IsFollow())
                {
                    _followCamera.enabled = false;
                }

                if (value)
                {
                    _draged = false;
                    _dragCamera.transform.position = transform.position;
                    _dragCamera.SetCanDrag(true);
                }

                _dragCamera.enabled = value;
            }
        }

        public bool IsDraging()
        {
            return _dragCamera.IsDraging();
        }

        #endregion

        #region 跟随
        /// <summary>
        /// With a target, this is true only when following is on and following that exact
        /// transform; without a target, it just reports whether following is on.
        /// </summary>
        public bool IsFollow(Transform target = null)
        {
            var isFollow = _followCamera.enabled;

            if (target != null && isFollow)
            {
                isFollow = _followCamera.GetTargetTrans() == target;
            }

            return isFollow;
        }

        /// <summary>
        /// The target and offset change only when turning on with a target; turning on without one
        /// keeps the previous target.
        /// </summary>
        public void SetIsFollow(bool isFollow, Transform target = null)
        {
            if (isFollow && target != null)
            {
                _followCamera.UpdateTarget(target);
                UpdateFollowPlot();
            }

            _followCamera.enabled = isFollow;
        }

        public void FollowWithLimit(bool isNeedFollow, int startPlot, int endPlot)
        {
            if (!isNeedFollow)
            {
                return;
            }

            SetIsFollow(true);
            IsLimit = true;
            UpdateLimitCameraInfo(startPlot, endPlot);
        }

        private void UpdateFollowPlot()
        {
            var plotIndex = 0;
            if (_currentSeePlot < _plotFollowOffset.Length)
            {
                plotIndex = _currentSeePlot;
            }

            _followCamera.UpdateOffset(_plotFollowOffset[plotIndex]);
        }

        #endregion

        #region 限制
        public bool IsLimit
        {
            get
            {
                return _limitCamera.enabled;
            }
            set
            {
                _limitCamera.enabled = value;
            }
        }

        internal void UpdateLimitCameraInfo(int leftPlotIndex = -1, int rightPlotIndex = -1)
        {
            string left = null;
            string right = null;
            // Limits are named only for a strictly increasing pair: (1, 3) gives 岛1 and 岛3, while
            // (3, 3) or the defaults (-1, -1) pass null for both.
            if (leftPlotIndex < rightPlotIndex)
            {
                right = "岛" + rightPlotIndex;
                left = "岛" + leftPlotIndex;
            }

            _limitCamera.UpdateLimitCameraInfo(left, right);
        }
        #endregion

        #region  移动
        private void TweenToTargetDesc(string desc, float time, Action endAction)
        {
            _dragCamera.SetCanDrag(false);

            // Only position is compared. Within 0.01 units the tween runs with time 0, so the move
            // is immediate.
            if (Vector3.Distance(_cameraInfo.GetCameraInformation(desc).localPosition, transform.localPosition)
                < 0.01f)
            {
                time = 0;
            }

            DebugBuild.LogWarning("CameraTweenTo  " + desc + "    time:" + time);

            _cameraInfo.TweenTargetDesc(desc, time, () =>
            {
                // The drag camera takes the finished view, so a later drag does not jump back to
                // the old spot.
                _dragCamera.transform.position = transform.position;
                _dragCamera.SetCanDrag(true);
                endAction?.Invoke();
            });
        }

        private void TweenToTargetInformation(CameraInfo.Information information, float time, Action endAction)
        {
            _dragCamera.SetCanDrag(false);

            if (Vector3.Distance(information.localPosition, transform.localPosition) < 0.01f)
            {
                time = 0;
            }

            DebugBuild.LogWarning("CameraTweenTo  " + information.localPosition + "    time:" + time);

            _cameraInfo.TweenTargetInformation(information, time, () =>
            {
                _dragCamera.transform.position = transform.position;
                _dragCamera.SetCanDrag(true);
                endAction?.Invoke();
            });
        }

        /// <summary>
        /// If CameraInfo has no entry for the plot, nothing happens: limits stay as they were and
        /// endAction is not called.
        /// </summary>
        public void TweenToPlot(int plotIndex = -1, float time = 2f, Action endAction = null)
        {
            if (plotIndex == -1)
            {
                plotIndex = _currentSeePlot;
            }

            var desc = "岛" + plotIndex;
            if (_cameraInfo.GetCameraInformation(desc) != null)
            {
                IsLimit = false;

                TweenToTargetDesc(desc, time, endAction);
                _currentSeePlot = plotIndex;
            }
        }

        /// <summary>
        /// Snaps to the plot view shifted to centerX + fromOffset, then tweens to centerX. With
        /// centerX 0 and fromOffset 5, the camera jumps to x = 5 and slides to x = 0, and the other
        /// coordinates come from the plot entry. Limits are left as they are.
        /// </summary>
        public void TweenToPlotCenterOffset(int plotIndex = -1, float fromOffset = 5, float centerX = 0, float time = 2f,
            Action endAction = null)
        {
            if (plotIndex == -1)
            {
                plotIndex = _currentSeePlot;
            }

            var desc = "岛" + plotIndex;

            var information = new CameraInfo.Information();
            information.SetInformation(_cameraInfo.GetCameraInformation(desc));
            information.localPosition.x = centerX;
            information.localPosition.x += fromOffset;
            _cameraInfo.TweenTargetInformation(information, 0, null);

            information.localPosition.x = centerX;

            _currentSeePlot = plotIndex;
            TweenToTargetInformation(information, time, endAction);
        }

        /// <summary>
        /// Snaps to the plot view moved offset units along x, then TweenToPlot slides back to the
        /// stored view. With offset 20 and a stored x of 10, the camera jumps to 30 and tweens to
        /// 10.
        /// </summary>
        public void TweenToPlotOffset(int plotIndex = -1, float offset = 20, float time = 2f, Action endAction = null)
        {
            if (plotIndex == -1)
            {
                plotIndex = _currentSeePlot;
            }
            var desc = "岛" + plotIndex;
            var information = new CameraInfo.Information();
            information.SetInformation(_cameraInfo.GetCameraInformation(desc));
            information.localPosition.x += offset;
            _cameraInfo.TweenTargetInformation(information, 0, null);
            TweenToPlot(plotIndex, time, endAction);
        }

        public void TweenToPlotSpeechMaking(int plotIndex, Action endAction = null)
        {
            if (IsCanTweenToPlotSpeechMaking(plotIndex))
            {
                var desc = plotIndex + "施法";
                _currentSeePlot = plotIndex;
                TweenToTargetDesc(desc, _testTween到施法时间, endAction);
            }
            else
            {
                // Without a 施法 entry, the callback runs at once instead of after a tween.
                endAction?.Invoke();
            }
        }

        public bool IsCanTweenToPlotSpeechMaking(int plotIndex)
        {
            if (_cameraInfo.GetCameraInformation(plotIndex + "施法") != null)
            {
                return true;
            }
            return false;
        }
    }
    #endregion
}
