/*
 * Forwards music requests to MusicManager.Instance: the OnStart track when the object starts,
 * unless it is NONE, and any track passed to Trigger.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour {
    public MusicManager.MusicState OnStart = MusicManager.MusicState.NONE;

	void Start() {
        if (OnStart != MusicManager.MusicState.NONE)
        {
            MusicManager.Instance.PlayMusic(OnStart);
        }
	}
	
	void Update() {
	}

    public void Trigger(MusicManager.MusicState state)
    {
        MusicManager.Instance.PlayMusic(state);
    }
}
