/*
 * Keeps a UI control focused for keyboard or gamepad use. Enabling clears the selection, and any
 * frame with nothing selected selects Target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SetSelectedOnActivate : MonoBehaviour {

    public Selectable Target;
    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            // This also restores focus if a click deselects everything.
            Target.Select();
        }
    }
    void OnEnable()
    {
        EventSystem.current.SetSelectedGameObject(null);
    }
}
