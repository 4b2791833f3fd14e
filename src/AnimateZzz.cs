/*
 * Makes the object rise at YVelocity while swaying sideways by Width at XHz, then destroys it
 * after Duration seconds; with the defaults it rises 1 unit.
 */
using UnityEngine;

public class AnimateZzz : MonoBehaviour {

	Vector3 start;
	float elapsed;

	public float Width = 0.01f;
	public float XHz = 2;
	public float YVelocity = 0.5f;
	public float Duration = 2;

	void Start() {
		start = transform.position;
		elapsed = 0;
	}

	void Update () {
		elapsed += Time.deltaTime;

		Vector3 offset = Vector3.zero;
		offset.x = Mathf.Sin(2 * Mathf.PI * elapsed * XHz) * Width;
		offset.y = YVelocity * elapsed;

		transform.position = start + offset;

		if(elapsed > Duration) {
			Destroy(gameObject);
		}

	}
}
