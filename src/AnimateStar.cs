/*
 * Spawns five copies of Orbiter under this object and each frame places them on tilted circles of
 * radius 0.5, each making one lap every Duration seconds.
 */
using UnityEngine;

public class AnimateStar : MonoBehaviour {

	[Range(0.01f, 5)]
	public float Duration = 1;


	public GameObject Orbiter;

	const int NUM_ORBITERS = 5;
	GameObject[] orbiters = new GameObject[NUM_ORBITERS];
	float elapsed;

	void Start () {
		for(int i=0; i<NUM_ORBITERS; i++) {
			orbiters[i] = (GameObject)Instantiate(Orbiter);
			orbiters[i].transform.SetParent(transform, false);
		}
	}

	void Update() {
		elapsed += Time.deltaTime;
		while(elapsed > Duration) {
			elapsed -= Duration;
		}

		for(int i=0; i<NUM_ORBITERS; i++) {
			// Phases are 360 / 5 = 72 degrees apart; the second rotation tilts each circle about
			// z, for orbiter 1 by 144 + 53.5 = 197.5 degrees.
			Quaternion rot1 = Quaternion.AngleAxis(360 * elapsed / Duration + 360 * i / NUM_ORBITERS, Vector3.right);
			Quaternion rot2 = Quaternion.AngleAxis(720 * i / NUM_ORBITERS + 36 + 17.5f , Vector3.forward);
			orbiters[i].transform.localPosition = rot2 * rot1 *  (Vector3.up * 0.5f);
		}
	}
}
