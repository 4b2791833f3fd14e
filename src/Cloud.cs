using UnityEngine;

/// <summary>
/// Plain data wrapper, not a component; sorts clouds by height.
/// </summary>
public class Cloud : System.IComparable<Cloud> {

	public GameObject gameObject;
	public Transform transform;
	public Renderer renderer;
	public Vector3 Position;

	// A game object (or null) to spawn on landing
	public GameObject Pickup;

	public Cloud(GameObject cloud_object) {
		gameObject = cloud_object;
		transform = cloud_object.transform;
		renderer = cloud_object.GetComponent<Renderer>();
		Position = transform.position;
	}
	
	public int CompareTo(Cloud other) {
		// Mathf.Sign gives 1 for a difference of 0, so equal heights compare as 1, not 0.
		return (int)Mathf.Sign(Position.y - other.Position.y);
	}

}
