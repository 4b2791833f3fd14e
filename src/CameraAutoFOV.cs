using UnityEngine;

/// <summary>
/// Holds the horizontal field of view of the default aspect at any screen aspect.
/// </summary>
public class CameraAutoFOV : MonoBehaviour {

	float defaultVFOV;

	public float DefaultAspectWidth = 16;
	public float DefaultAspectHeight = 9;

	void Start() {
		defaultVFOV = Camera.main.fieldOfView;
	}

	void Update() {
		float defaultAspect = DefaultAspectWidth / DefaultAspectHeight;

		// current game aspect ratio
		float curAspect = Screen.width / (float)Screen.height;

		// calculate the horizontal fov at the default aspect
		float defaultHFOV = 2 * Mathf.Atan(Mathf.Tan(defaultVFOV / 2 * Mathf.Deg2Rad) * defaultAspect) * Mathf.Rad2Deg;

		// calculate the vertical fov for the current aspect
		float curVFOV = 2 * Mathf.Atan(Mathf.Tan(defaultHFOV / 2 * Mathf.Deg2Rad) / curAspect) * Mathf.Rad2Deg;

		Camera.main.fieldOfView = curVFOV;
	}
}
