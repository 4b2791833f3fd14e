/*
 * Moves this object toward FollowObject, raised by OffsetY, on the chosen axes, then clamps x to
 * plus or minus MaximumX and keeps y at least MinimumY.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public GameObject FollowObject;

	public bool FollowX;
	public bool FollowY;
	public bool FollowZ;

	public float FollowSpeed = 0.5f;
	public float OffsetY = 1.5f;
	public float MaximumX = 2;
	public float MinimumY = 2;

	void Start () {
	}
	
	/// <summary>
	/// Runs in LateUpdate, so it reads the target's position after this frame's Update calls.
	/// </summary>
	void LateUpdate () {
		if(FollowObject) {
			// Each frame covers this fraction of the remaining gap: FollowSpeed 0.5 at 0.02 s
			// gives 0.01.
			float followT = Mathf.Clamp01(FollowSpeed * Time.deltaTime);

			Vector3 curPos = transform.position;
			Vector3 srcPos = FollowObject.transform.position;
			srcPos.y += OffsetY;

			if(FollowX) {
				curPos.x = Mathf.Lerp(curPos.x, srcPos.x, followT);
			}

			if(FollowY) {
				curPos.y = Mathf.Lerp(curPos.y, srcPos.y, followT);
			}
	
			if(FollowZ) {
				curPos.z = Mathf.Lerp(curPos.z, srcPos.z, followT);
			}

			curPos.x = Mathf.Clamp(curPos.x, -MaximumX, MaximumX);
			curPos.y = Mathf.Max(curPos.y, MinimumY);

			transform.position = curPos;
		}
	}
}
