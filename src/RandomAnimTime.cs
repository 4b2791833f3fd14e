/*
 * Each time the object is enabled, restarts the named Animator state at a random normalized time
 * between 0 and 1, so copies of one animation don't move in step.
 */
using UnityEngine;

public class RandomAnimTime : MonoBehaviour {
    public string StateName;
	
	void Start() {
	}
	
	void Update() {
	}

    void OnEnable()
    {
        Animator animator = GetComponent<Animator>();
        animator.Play(StateName, -1, Random.Range(0.0f, 1.0f));
    }
}
