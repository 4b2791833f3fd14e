using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Flies the object around an ellipse about OrbitCenter at a height set by the player's peak
/// height, turning along the path and driving the Flap animator float from Perlin noise.
/// </summary>
public class Robin : MonoBehaviour {

	public Transform OrbitCenter;
	public Vector3 OrbitRadius = new Vector3(20, 0, 5);
	[Range(0.1f, 10f)]
	public float LoopTime = 1;
	[Range(0.1f, 1f)]
	public float FlapRate = 1;

	public float GapSize;
	public float MinOffset;
	public float MaxOffset;

	private Transform player;
	private Bounce bounce;

	private Animator animator;

	void Start() {
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {
		// Looks up the player each frame until Master.Instance.Player returns an object.
		if(player == null) {
			GameObject go = Master.Instance.Player;
			if(go) {
				player = go.transform;
				bounce = go.GetComponent<Bounce>();
			}
		}

		if(player) {
			float peakY = bounce.PeakHeight;
			List<Vector3> bounds = Master.Instance.LevelStartPosition;

			// Outside levels 1 to 3, or with the peak in no band, the bird sits 2 * MaxOffset
			// above the peak.
			float offset = MaxOffset * 2;

			if(Master.Instance.CurrentState == Master.State.LEVEL1 ||
				Master.Instance.CurrentState == Master.State.LEVEL2 ||
					Master.Instance.CurrentState == Master.State.LEVEL3) {
				// Reads bounds[0] to bounds[3], so LevelStartPosition needs at least four entries.
				// In each band the offset eases from 2 * MinOffset to MinOffset across the lower
				// gap, from MinOffset to MaxOffset in the middle, and from MaxOffset to 2 *
				// MaxOffset across the upper gap. With bounds 0 and 30, GapSize 5, MinOffset 3 and
				// peakY 2.5, t is 0.5 and the offset 4.5.
				for(int i=0; i<3; i++) {
					if(peakY >= bounds[i].y && peakY < bounds[i+1].y) {
						if(peakY < (bounds[i].y + GapSize)) {
							float t = Mathf.InverseLerp(bounds[i].y, bounds[i].y + GapSize, peakY);
							offset = Mathf.Lerp(MinOffset * 2, MinOffset, t);
						} else if(peakY > (bounds[i+1].y - GapSize)) {
							float t = Mathf.InverseLerp(bounds[i+1].y - GapSize, bounds[i+1].y, peakY);
							offset = Mathf.Lerp(MaxOffset, MaxOffset * 2, t);
						} else {
							float t = Mathf.InverseLerp(bounds[i].y, bounds[i+1].y, peakY);
							offset = Mathf.Lerp(MinOffset, MaxOffset, t);
						}
						break;
					}
				}
			}

			float y = peakY + offset;

			Vector3 center = OrbitCenter.position;
			center.y = y;

			Vector3 pos;
			// The angle is Time.time * PI / LoopTime, so one lap takes 2 * LoopTime seconds.
			pos.x = center.x + Mathf.Cos(Time.time * Mathf.PI / LoopTime) * OrbitRadius.x;
			pos.y = y;
			pos.z = center.z + Mathf.Sin(Time.time * Mathf.PI / LoopTime) * OrbitRadius.z;
			transform.position = pos;

			Vector3 orbitDir;
			// orbitDir is the ellipse tangent, pointing opposite to the direction of travel;
			// Atan2(x, z) turns it into a yaw.
			orbitDir.x = Mathf.Sin(Time.time * Mathf.PI / LoopTime) * OrbitRadius.x;
			orbitDir.y = 0;
			orbitDir.z = -Mathf.Cos(Time.time * Mathf.PI / LoopTime) * OrbitRadius.z;

			float yaw = Mathf.Atan2(orbitDir.x, orbitDir.z);

			// Only the y euler angle changes; x and z keep their current values.
			Vector3 eulers = transform.rotation.eulerAngles;
			eulers.y = yaw * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(eulers);

			animator.SetFloat("Flap", Mathf.PerlinNoise(Time.time * FlapRate, 0f));
		}
	}
}
