/*
 * Asks Master to switch state, either to the state given or, by default, to the one after the
 * current state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetNextGameState : MonoBehaviour
{
    void Start()
    {
    }
    
    void Update()
    {
    }

    public void NextGameState(Master.State next = Master.State.AUTO)
    {
        if (next == Master.State.AUTO)
        {
            Master.State curr = Master.Instance.CurrentState;
            // Enum arithmetic takes the next declared value, so the member order of Master.State
            // sets the sequence.
            next = curr + 1;
        }
        Master.Instance.SetState(next);
    }
}
