/*
 * Raycasts the current mouse position through every raycaster of the active EventSystem and keeps
 * hits on layers set in a mask. It can also test whether a given object is the front-most hit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talmenix.Uno
{
	public static class UniversalRaycaster
	{
		static List<RaycastResult> raycastResults;
		static PointerEventData currentPtEventData;

		/// <summary>
		/// 执行一次射线检测，并且返回射线检测结果。
		/// </summary>
		/// <param name="layerMask">指定一个射线检测的层Mask，忽略掉该Mask之外的射线命中结果。</param>
		public static IList<RaycastResult> Cast(int layerMask = Physics.DefaultRaycastLayers) {
			var es = EventSystem.current;
			if (!es) {
				return new RaycastResult[0];
			}

			if (raycastResults == null) {
				raycastResults = new List<RaycastResult>();
			}

			raycastResults.Clear();
			var currentPtEventData = new PointerEventData(es);
			currentPtEventData.position = Input.mousePosition;

			es.RaycastAll(currentPtEventData, raycastResults);

			// Returns a new array, so a later Cast that clears the shared list does not change
			// earlier results. A hit on layer 5 is kept when bit 1<<5 = 32 is set in the mask.
			return raycastResults
				.Where(r => ((1 << r.gameObject.layer) & layerMask) != 0)
				.ToArray();
		}

		/// <summary>
		/// 指定一个游戏物体，判断这个游戏物体是否在射线碰撞的最上一层。
		/// </summary>
		/// <returns>当指定的游戏物体是可以响应射线碰撞的最上层时（在排除了layerMask以外的层级之后），返回true；其他情况返回false。</returns>
		public static bool IsOnTop(GameObject go, int layerMask = Physics.DefaultRaycastLayers) {
			var result = Cast(layerMask);
			if (result.Count > 0) {
				return result[0].gameObject == go;
			}

			return false;
		}
	}
}
