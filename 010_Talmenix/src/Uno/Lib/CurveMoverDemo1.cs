/*
 * While Space is held, spawns a prefab clone at source every frequency seconds and sends it along
 * a randomly bent curve to target, destroying it on arrival.
 */
using UnityEngine;

namespace Talmenix.Uno.Lib {
	public class CurveMoverDemo1 : MonoBehaviour {
		
	public Transform source;
	public Transform target;
	public GameObject pf;
	public float frequency;
	private float timer;
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Space)) {
			// Setting the timer to frequency makes the first clone fire on the frame of the press.
			timer = frequency;
		}
		if (Input.GetKey(KeyCode.Space)) {
			timer += Time.deltaTime;
			if (timer >= frequency) {
				Fly();
				timer = 0;
			}
		}
	}

	private void Fly() {
		GameObject go = Instantiate(pf, target.parent);
		go.transform.position = source.position;
		Vector3 direction = Random.value < .5d? Vector3.up : Vector3.down;
		float multi = Random.Range(0f, .7f);
		CurveMover.Move(go, target.position, direction, 1, () => {
			Destroy(go);
		}, multi);
	}
}
}
