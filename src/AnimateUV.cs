/*
 * Scrolls this renderer's main texture offset by OffsetVelocity per second, using a fresh copy of
 * its material.
 */
using UnityEngine;

public class AnimateUV : MonoBehaviour {

	public Vector2 OffsetVelocity;

	Material material;

	void Start() {
		material = new Material(GetComponent<Renderer>().material);
		GetComponent<Renderer>().material = material;
	}

	void Update () {
		material.mainTextureOffset += OffsetVelocity * Time.deltaTime;
	}
}
