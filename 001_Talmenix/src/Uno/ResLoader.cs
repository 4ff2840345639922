/*
 * Starts WWW requests in two ways. The blocking path spins until the request reports done. The
 * asynchronous path runs a coroutine on a caller-supplied MonoBehaviour, which reports progress
 * each frame and then signals completion or failure. The class is marked obsolete.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Talmenix.Uno
{
	[Obsolete("旧框架代码，除了兼容旧代码以外，大家都不要使用！")]
	public static class ResLoader
	{
		public static WWW DownloadSync(string path, WWWForm form = null) {
			WWW www;
			if (form != null) {
				www = new WWW(path.ToWWWUrl(), form);
			} else {
				www = new WWW(path.ToWWWUrl());
			}

			YieldToStop(www);

			return www;
		}

		public static void Download(MonoBehaviour comp, string path, Action<WWW> onComplete, WWWForm form = null, Action<float> onProgress = null, Action onFailed = null) {
			WWW www;
			if (form != null) {
				www = new WWW(path.ToWWWUrl(), form);
			} else {
				www = new WWW(path.ToWWWUrl());
			}

			comp.StartCoroutine(DownloadCoroutine(www, onComplete, onProgress, onFailed));
		}

		/// <summary>
		/// Polls once per frame, and success means a null or empty error string. onFailed gets no
		/// error detail. The coroutine belongs to comp, so it stops if that component's object is
		/// destroyed.
		/// </summary>
		private static IEnumerator DownloadCoroutine(WWW www, Action<WWW> onComplete, Action<float> onProgress, Action onFailed) {
			while (!www.isDone) {
				if (onProgress != null) onProgress(www.progress);
				yield return null;
			}

			if (string.IsNullOrEmpty(www.error)) {
				if (onComplete != null) onComplete(www);
			} else {
				if (onFailed != null) onFailed();
			}
		}

		private static void YieldToStop(WWW www) {
			var en = DownloadEnumerator(www);
			while (en.MoveNext()) {
				/* yield to stop*/
			}
		}
		private static IEnumerator DownloadEnumerator(WWW www) {
			while (!www.isDone) {
				/* yield to stop*/
			}
			yield return www;
		}
	}
}
