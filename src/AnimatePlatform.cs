/*
 * Slides the object back and forth between Center + P0 and Center + P1 on a sine curve with period
 * Duration, starting at a random phase.
 */
using UnityEngine;


public class AnimatePlatform : MonoBehaviour {

	public Vector3 P0 = new Vector3(-3, 0, 0);
	public Vector3 P1 = new Vector3(3, 0, 0);
	public float Duration = 4;

	public Vector3 Center;

	float time;
	Transform localTransform;

	// Use this for initialization
	void Start () {
		localTransform = transform;

		Center = localTransform.position;
		// Zeroing x centres the swing on world x = 0 wherever the platform was placed.
		Center.x = 0;

		time = Random.Range(0f, Duration);

	}

	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		while(time > Duration) {
			time -= Duration;
		}

		// t runs from 0 to 1; at time = Duration / 4 the sine is 1, so the platform sits at Center
		// + P1.
		float t = Mathf.Sin(2f * Mathf.PI * time / Duration) * 0.5f + 0.5f;

		Vector3 pos = Center + Vector3.Lerp(P0, P1, t);
		localTransform.position = pos;

	}
}
