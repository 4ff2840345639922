/*
 * Spins its object clockwise around z through a looping linear DOTween rotation, one full turn
 * every Speed seconds, so a larger Speed turns more slowly. With IsControl set, the spin is built
 * paused and only Play, Pause and RePlay drive it. Without IsControl, the spin runs on enable and
 * those three calls do nothing.
 */
using DG.Tweening;
using UnityEngine;


namespace UtilityTools.Project.Base
{
    public class LoadCircle : MonoBehaviour
    {
        public LoadCircle CircleScripts;
        public float Speed=1.5f;

        public bool IsControl;

        private DG.Tweening.Tweener _rotTweener;
        private Vector3 _rotAngle = new Vector3(0, 0, -360);
        private Vector3 _offsetAngle;
        private Vector3 _beginAngle;

        private void OnEnable()
        {
            // Copying the other circle's current angle and adding it to the target keeps both
            // circles in the same phase.
            if (CircleScripts != null) { 
                this.transform.eulerAngles = CircleScripts.transform.eulerAngles;
                _offsetAngle = CircleScripts.transform.eulerAngles;
            }
            _rotTweener = this.transform.DORotate(_rotAngle+ _offsetAngle, Speed, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
            if (IsControl)
            {
                _beginAngle = this.transform.eulerAngles;
                _rotTweener.Pause();
            }
         }

        private void OnDisable()
        {
            // Disabling kills the tween and zeroes the rotation; enabling again builds a fresh
            // tween.
            _rotTweener.Kill();
            this.transform.eulerAngles = Vector3.zero;
        }

        public void Play()
        {
            if (IsControl == false)
            {
                return;
            }
            if (_rotTweener != null)
            {
                _rotTweener.Play();
            }
        }

        public void Pause()
        {
            if (IsControl == false)
            {
                return;
            }
            if (_rotTweener != null)
            {
                _rotTweener.Pause();
            }
        }

        public void RePlay()
        {
            if (IsControl == false)
            {
                return;
            }
            // Returns to the angle recorded on enable and rebuilds the tween paused, so the next
            // Play starts a full turn from there.
            this.transform.eulerAngles = _beginAngle;
            if (_rotTweener != null)
            {
                _rotTweener.Kill();
                _rotTweener = null;
            }
            _rotTweener = this.transform.DORotate(_rotAngle + _offsetAngle, Speed, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            _rotTweener.Pause();
        }
    }
}
