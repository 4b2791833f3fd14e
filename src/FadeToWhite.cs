/*
 * Finds the object named Fader at start and, on FadeTrigger, plays its FadeToWhite animator state.
 */
using UnityEngine;

public class FadeToWhite : MonoBehaviour {

	Animator fader;

	void Start () {
		GameObject obj = GameObject.Find("Fader");
		fader = obj.GetComponent<Animator>();
	}

	void Update () {
	
	}

	public void FadeTrigger() {
		fader.Play("FadeToWhite");
	}
}
