// Stand-in for the Unity engine: objects, components and behaviours. Not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Destruction takes effect at once in this stub, while Unity defers it to the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.destroyed = true;
                Engine.objects.Remove(go);
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component)
                ((Component)obj).gameObject.components.Remove((Component)obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed, keep;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            // A new object gets a RectTransform here; in Unity it gets a plain Transform.
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        internal bool Kept { get { return keep || (transform.parent != null && transform.parent.gameObject.Kept); } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // Only activation reaches the engine here; deactivating sends no OnDisable, as Unity
            // would.
            if (Engine.running && !was && activeInHierarchy) Engine.Enable(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            // As the engine's serializer does, a script's public arrays, events and strings start empty, not null.
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(UnityEngine.Events.UnityEvent)) f.SetValue(c, new UnityEngine.Events.UnityEvent());
                else if (f.FieldType == typeof(string)) f.SetValue(c, "");
            }
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && Engine.running && activeInHierarchy)
            {
                b.awoken = true;
                Engine.Call(b, "Awake");
                Engine.Call(b, "OnEnable");
            }
            return c;
        }

        /// <summary>Calls the method on every script of this object, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                if (value == null) Engine.Call(b, methodName);
                else Engine.Call(b, methodName, value);
            }
        }

        /// <summary>Active objects only, as in the engine.</summary>
        public static GameObject Find(string name)
        {
            // This stub matches the name only, while Unity's Find also follows a path with
            // slashes.
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array in this stub, unlike Unity, which throws.
            return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
        public static void print(object message) { System.Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
