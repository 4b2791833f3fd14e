/*
 * Each frame clamps the attached Rigidbody's linear and angular velocity to plus or minus a
 * per-axis limit and writes both vectors back. An axis whose limit is zero or negative is left
 * unclamped.
 */
using UnityEngine;

public class VelocityLimiter : MonoBehaviour
{
    /// <summary>
    /// The zero defaults mean no axis is limited until a positive value is set.
    /// </summary>
    public float LimitLinearX = 0.0f;
    public float LimitLinearY = 0.0f;
    public float LimitLinearZ = 0.0f;
    public float LimitAngularX = 0.0f;
    public float LimitAngularY = 0.0f;
    public float LimitAngularZ = 0.0f;

    private Rigidbody rigidBody;
	void Start ()
    {
        rigidBody = GetComponent<Rigidbody>();
	}
	
	/// <summary>
	/// Clamping runs in Update, once per rendered frame rather than after every physics step.
	/// </summary>
	void Update ()
    {
        Vector3 linearV = rigidBody.velocity;
        Vector3 angularV = rigidBody.angularVelocity;
        if (LimitLinearX > 0.0f)
        {
            // Example: LimitLinearX 5 turns an x speed of -8 into -5 and leaves 3 unchanged.
            linearV.x = Mathf.Clamp(linearV.x, -LimitLinearX, LimitLinearX);
        }
        if (LimitLinearY > 0.0f)
        {
            linearV.y = Mathf.Clamp(linearV.y, -LimitLinearY, LimitLinearY);
        }
        if (LimitLinearZ > 0.0f)
        {
            linearV.z = Mathf.Clamp(linearV.z, -LimitLinearZ, LimitLinearZ);
        }
        if (LimitAngularX > 0.0f)
        {
            angularV.x = Mathf.Clamp(angularV.x, -LimitAngularX, LimitAngularX);
        }
        if (LimitAngularY > 0.0f)
        {
            angularV.y = Mathf.Clamp(angularV.y, -LimitAngularY, LimitAngularY);
        }
        if (LimitAngularZ > 0.0f)
        {
            angularV.z = Mathf.Clamp(angularV.z, -LimitAngularZ, LimitAngularZ);
        }
        // Writing the whole vectors back leaves unlimited axes unchanged, because their components
        // were copied as they were.
        rigidBody.velocity = linearV;
        rigidBody.angularVelocity = angularV;
	}
}
