// Stand-in for the Unity engine: UI components and events. Not Unity's code.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;

        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = sprite.size;
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>The host sets value and raises onValueChanged.</summary>
    public class Scrollbar : Behaviour
    {
        public float value;
        public UnityEvent onValueChanged = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A scene wires an object's pointer events here; while enabled is false the object takes none.</summary>
    public class EventTrigger : Behaviour
    {
        public UnityEvent pointerClick = new UnityEvent(), beginDrag = new UnityEvent(), drag = new UnityEvent(), endDrag = new UnityEvent();
    }

    /// <summary>Delivers the host's pointer input, honouring what the scripts switch off.</summary>
    public static class EventSystem
    {
        public static void Click(GameObject go)
        {
            UI.Button button = go.GetComponent<UI.Button>();
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (!go.activeInHierarchy)
                System.Console.WriteLine(go.name + " is not shown and takes no click");
            else if (button != null && button.enabled)
                Engine.Safe(button.onClick.Invoke);
            else if (button == null && trigger != null && trigger.enabled)
                Engine.Safe(trigger.pointerClick.Invoke);
            else
                System.Console.WriteLine(go.name + " takes no click");
        }

        /// <summary>Press on go, a drag event at each point, release at the last one.</summary>
        public static void Drag(GameObject go, Vector3[] points)
        {
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (!go.activeInHierarchy || trigger == null || !trigger.enabled)
            {
                System.Console.WriteLine(go.name + " takes no drag");
                return;
            }
            Input.mousePosition = go.transform.position;
            Engine.Safe(trigger.beginDrag.Invoke);
            // Like any pointer event, each one reaches the object only while it is shown and its drag is on.
            foreach (Vector3 p in points)
            {
                Input.mousePosition = p;
                if (go.activeInHierarchy && trigger.enabled) Engine.Safe(trigger.drag.Invoke);
            }
            if (go.activeInHierarchy && trigger.enabled) Engine.Safe(trigger.endDrag.Invoke);
        }
    }
}
