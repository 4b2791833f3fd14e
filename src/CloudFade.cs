using UnityEngine;

/// <summary>
/// Fades the cloud after the first hit, then destroys its parent.
/// </summary>
public class CloudFade : MonoBehaviour {

	float fadeTimer;

	public float FadeTime = 1.0f;

	void Start () {
	
	}

	void Update () {
		if(fadeTimer > 0) {
			fadeTimer -= Time.deltaTime;

			if(fadeTimer <= 0) {
				// Destroys the parent so the whole cloud group is removed.
				Destroy(gameObject.transform.parent.gameObject);
			}
		}
	}

	void LateUpdate() {
		if(fadeTimer > 0) {
			Color color = GetComponent<Renderer>().material.color;
			color.a = Mathf.Clamp01(fadeTimer / FadeTime);
			GetComponent<Renderer>().material.color = color;
		}
	}

	void OnCollisionEnter(Collision col) {
		// Only the first collision starts the fade.
		if(fadeTimer == 0) {

			// Make a full copy of the material so we can fade out
			Material material = new Material(GetComponent<Renderer>().material);
			GetComponent<Renderer>().material = material;

			fadeTimer = FadeTime;

			// Remove all children from our object
			Transform master = transform.parent.parent;

			// Pickups are moved up a level so they survive the cloud's destruction.
			foreach(Transform child in transform.parent) {
				// Don't reparent cloud/platform collider
				if(!child.CompareTag("Cloud") && 
					!child.CompareTag("Platform") &&
					!child.CompareTag("Untagged")) {
					// Set parent to master, preserving world position
					child.SetParent(master, true);
				}
			}
		}
	}
}
