/*
 * Drives the Animator's "Pose" float with a value that eases toward a random target from 0 to 1. A
 * new target is picked after a random wait between MinTime and MaxTime seconds.
 */
using UnityEngine;

public class RobinPoseSwitcher : MonoBehaviour {

    public float MinTime = 0.5f;
    public float MaxTime = 2.0f;
    public float PoseInterpolation = 0.5f;

    private float timer = 0.0f;
    private Animator animator;

    private float pose = 0.0f;
    private float pose_target = 0.0f;
	void Start () {
        animator = GetComponent<Animator>();
	}
	
	void Update () {
        // Reset goal when timer runs out
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            // The first frame always picks a target, because timer starts at zero.
            timer = Random.Range(MinTime, MaxTime);
            pose_target = Random.Range(0.0f, 1.0f);
        }

        // Interpolate pose toward target
        pose = Mathf.Lerp(pose, pose_target, PoseInterpolation);

        // Update animation
        animator.SetFloat("Pose", pose);
	}
}
