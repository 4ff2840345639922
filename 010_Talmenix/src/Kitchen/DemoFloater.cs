/*
 * Moves the object back and forth along the normalized direction around its Awake position,
 * following a sine of elapsed time.
 */
using UnityEngine;

namespace Talmenix.Kitchen {
	public class DemoFloater : MonoBehaviour {

	public Vector3 direction = Vector3.up;
	public float amplitude;
	public float frequency;

	private float t = 0;
	private Vector3 origin;

	private void Awake() {
		origin = transform.position;
	}

	private void Update() {
		// A zero direction normalizes to zero, so the object stays put.
		transform.position = origin + (direction.normalized * (Mathf.Sin(t * frequency) * amplitude));
		t += Time.deltaTime;
	}
}
}
