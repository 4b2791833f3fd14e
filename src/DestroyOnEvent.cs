/*
 * Destroys the GameObject it is attached to when SelfDestruct is called.
 */
using UnityEngine;

public class DestroyOnEvent : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void SelfDestruct() {
		Destroy(gameObject);
	}
}
