/*
 * Moves the object from its Init position to (0, 2, 0) over Duration seconds while spinning it,
 * keeps the camera 1 unit above, and requests RESTARTGAME when time runs out.
 */
using UnityEngine;

public class Fall : MonoBehaviour {

	Vector3 start;
	Vector3 end = new Vector3(0, 2, 0);
	float elapsed;

	public float Duration = 50;

	void Start () {
	
	}

	void LateUpdate () {
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / Duration);
		transform.position = Vector3.Lerp(start, end, t);
		// At t = 1 the spin reaches -1280 degrees, about 3.6 turns.
		transform.localEulerAngles = new Vector3(0, 0, -1280 * t);

		Vector3 camPos = Camera.main.transform.position;
		camPos.y = transform.position.y + 1;
		Camera.main.transform.position = camPos;

		Bounce b = GetComponent<Bounce>();
		// Holding Bounce's peak at the camera height keeps the measured fall at 1 unit.
		b.PeakHeight = camPos.y;

		if(elapsed > Duration) {
			Master.Instance.SetState(Master.State.RESTARTGAME);
		}
	}

	/// <summary>
	/// Must run before the fall begins, since it records the start point and resets the timer.
	/// </summary>
	public void Init() {
		start = transform.position;
		elapsed = 0;
	}

}
