/*
 * Each interval while Space is held, sends two clones to the same target, one moving in world
 * space and one in local space, to compare the two CurveMover modes.
 */
using UnityEngine;

namespace Talmenix.Uno.Lib {
	public class CurveMoverDemoLocalSpace : MonoBehaviour {
		
	public Transform sourceGlobal;
	public Transform sourceLocal;
	public Transform target;
	public GameObject pf0;
	public GameObject pf1;
	public float frequency;
	private float timer;
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Space)) {
			timer = frequency;
		}
		if (Input.GetKey(KeyCode.Space)) {
			timer += Time.deltaTime;
			if (timer >= frequency) {
				Fly(sourceGlobal, pf0, true);
				Fly(sourceLocal, pf1, false);
				timer = 0;
			}
		}
	}

	private void Fly(Transform src, GameObject pf, bool global) {
		GameObject go = Instantiate(pf, target.parent);
		go.transform.position = src.position;
		Vector3 direction = Random.value < .5d? Vector3.up : Vector3.down;
		float multi = Random.Range(0f, .7f);
		// Clones share target.parent, so the local-space clone is given target.localPosition in
		// that same parent space; !global becomes the localSpace flag.
		CurveMover.Move(go, global? target.position : target.localPosition, direction, 1, () => {
			Destroy(go);
		}, multi, null, false, !global);
	}
}
}
