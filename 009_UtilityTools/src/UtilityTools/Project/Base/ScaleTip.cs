/*
 * Plays a repeating squash-and-stretch scale pulse on this object, optionally with a sound and a
 * finger hint. StartTip schedules InvokeScale with InvokeRepeating after a delay. Each run builds
 * a DOTween sequence of four scale tweens relative to the remembered start scale. StopTip, which
 * OnDisable also calls, cancels the repeat and kills the current sequence.
 */
using DG.Tweening;
using UnityEngine;

namespace UtilityTools.Project.Base
{
	/// <summary> 放大缩小动画 </summary>
	public class ScaleTip : MonoBehaviour
	{
		#region 声明

		private float _tipSize=1;
		private Vector3 _startScale;
		private bool _isSetInitScale = false;
		public bool IsTipping = false;
		private string _sound;
		private GameObject _finger;

		#endregion


		#region 初期化
		private void Awake()
		{
			_startScale = transform.localScale;
		}

		public void SetStartScale(Vector3 startScale)
		{
			_startScale = startScale;
			_isSetInitScale = true;
		}
		public ScaleTip StartTip(float time = 3f, float repeatRate = 3f, string sound = null)
		{
			// Stopping first means that calling StartTip twice never leaves two repeats running.
			StopTip();
			// Unless SetStartScale was called, the scale at the first StartTip replaces the one
			// captured in Awake.
			if (!_isSetInitScale)
			{
				_startScale = transform.localScale;
				_isSetInitScale = true;
			}
			InvokeRepeating(nameof(InvokeScale), time, repeatRate);
			_sound = sound;
			if (_finger != null)
			{
				// The finger hint starts 0.2 s before the first pulse and repeats at the same
				// rate. For example, a delay of 3 puts it at 2.8 s. It runs only after
				// InitStampFinger.
				CommonUI.Instance.InvokeRepeatStampFinger(time - 0.2f, repeatRate);
			}
			IsTipping = true;
			return this;
		}

		/// <summary>
		/// x and y are multiplied or divided by this value. For example, size 2 turns the first
		/// step's 0.9 x into 0.45 and its 1.25 y into 2.5 times the start scale.
		/// </summary>
		public void SetSize(float size = 1f)
		{
			_tipSize = size;
		}
		public void StopTip()
		{
			CancelInvoke(nameof(InvokeScale));
			sequence?.Kill();
			IsTipping = false;
		}

		public void InitStampFinger(Vector2 screenPos)
		{
			_finger = CommonUI.Instance.InitStampFinger(screenPos);
		}

		public void RemoveStampFinger()
		{
			CommonUI.Instance.StopStampFinger();
			_finger = null;
		}

		#endregion

		#region 业务实现

		private void InvokeScale()
		{
			if (_sound != null)
			{
				AudioManager.Ins.PlaySound(_sound, Talmenix.Uno.AudioPlayMode.RestartAndStop);
			}

			sequence = DOTween.Sequence();
			// Three 0.15 s steps swap the stretch between the axes, and a 0.3 s step returns to
			// the start scale, for 0.75 s in total. z never changes.
			sequence
				.Append(transform.DOScale(new Vector3(0.9f / _tipSize * _startScale.x, 1.25f * _tipSize * _startScale.y, 1 * _startScale.z), 0.15f).SetEase(Ease.OutQuad))
				.Append(transform.DOScale(new Vector3(1.25f * _tipSize * _startScale.x, 0.9f / _tipSize * _startScale.y, 1 * _startScale.z), 0.15f).SetEase(Ease.OutBack))
				.Append(transform.DOScale(new Vector3(0.8f / _tipSize * _startScale.x, 1.2f * _tipSize * _startScale.y, 1 * _startScale.z), 0.15f).SetEase(Ease.OutQuad))
				.Append(transform.DOScale(new Vector3(1 * _startScale.x, 1 * _startScale.y, 1 * _startScale.z), 0.30f).SetEase(Ease.OutBack));
		}
		#endregion

		#region 释放

		private void OnDisable()
		{
			StopTip();
			// The finger is removed only here, on disable. StopTip leaves it in place.
			if (_finger != null)
			{
				RemoveStampFinger();
			}
		}

		#endregion
		private Sequence sequence;
	}
}
