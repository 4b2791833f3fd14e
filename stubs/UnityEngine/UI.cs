// Stand-in for the Unity engine: the UI components and the event system, keeping what they are given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : Behaviour
    {
        /// <summary>
        /// Throws when no EventSystem has woken, whereas Unity's Select returns without selecting
        /// when EventSystem.current is null.
        /// </summary>
        public void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; internal set; }
        public GameObject currentSelectedGameObject { get; private set; }

        internal override void Woke() { current = this; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}
