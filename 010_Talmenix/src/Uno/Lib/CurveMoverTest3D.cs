/*
 * Keys 1 to 3 replay eased curve moves: red to a world target, red to a UI target's screen
 * position projected back into the world, and the UI object to its target.
 */
using UnityEngine;
using DG.Tweening;

namespace Talmenix.Uno.Lib {
	public class CurveMoverTest3D : MonoBehaviour {
		public GameObject red;
		public Transform redTarget1;
		public Transform redTarget2;
		public GameObject ui;
		public Transform uiTarget;

		private Vector3 redOrigin;
		private Vector3 uiOrigin;

		void Start() {
			redOrigin = red.transform.position;
			uiOrigin = ui.transform.position;
		}

		void Update() {
			if (Input.GetKeyDown(KeyCode.Alpha1)) {
				// Without overwrite, pressing during a running move only resets the position for
				// one frame, because the existing mover is returned unchanged.
				red.transform.position = redOrigin;
				CurveMover.Move(red, redTarget1.position, Vector3.back, 2f, null, .75f, Ease.OutCubic);
			} else if (Input.GetKeyDown(KeyCode.Alpha2)) {
				Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(null, redTarget2.position);
				// Using the camera-to-origin distance as depth places the projected point at about
				// the red object's distance from the camera.
				screenPos.z = Vector3.Distance(Camera.main.transform.position, redOrigin);
				Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);

				red.transform.position = redOrigin;
				CurveMover.Move(red, worldPos, Vector3.right, 2, null, .5f, Ease.OutCubic);
			} else if (Input.GetKeyDown(KeyCode.Alpha3)) {
				ui.transform.position = uiOrigin;
				CurveMover.Move(ui, uiTarget.position, Vector3.right, 2, null, .2f, Ease.OutCubic);
			}
		}
	}
}
