/*
 * Checks every frame and destroys its whole GameObject once the attached ParticleSystem is no
 * longer alive.
 */
using UnityEngine;
 
public class ParticleSystemAutoDestroy : MonoBehaviour
{
    ParticleSystem ps;
 
	public void Start() {
        ps = GetComponent<ParticleSystem>();
	}
	
	public void Update() {
        // Without a ParticleSystem on the object, this script never destroys it.
        if (ps)
        {
            if (!ps.IsAlive())
            {
                Destroy(gameObject);
            }
        }
	}
}
