/*
 * Extension methods set a GameObject's Image, transform, Animator and pointer components in one
 * call, and start tweens through Tweener. Each tween is a Tweener component on the animated
 * object. Begin first destroys any tween of the same kind there, so a second scaleTo replaces the
 * first. Tweener.Update feeds progress from 0 to 1 each frame. When the tween is not looping, it
 * then removes itself and sends the finishing method by name to the target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ExtensionMethod
{
    /// <summary>
    /// Shortcuts the level scripts use on their objects: sprites and alpha of the Image, transform
    /// copies, the pointer, drag switches, tweens with a callback by name, the hint hand and the
    /// saved level string.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Stop comes first because the tween from arrowhandAnim loops and never removes itself, so
        /// only this call ends it.
        /// </summary>
        public static void HideHand(this GameObject hand)
        {
            Tweener.Stop(hand, "hand");
            hand.SetActive(false);
        }

        /// <summary>The hand moves from from to to again and again, after delay seconds, until HideHand.</summary>
        public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to, int delay = 0)
        {
            Vector3 start = from.transform.position, end = to.transform.position;
            hand.SetActive(true);
            hand.transform.position = start;
            // One pass lasts 1 second along a straight line: with start (0, 0, 0) and end (4, 2,
            // 0), progress 0.5 puts the hand at (2, 1, 0).
            Tweener tw = Tweener.Begin(hand, "hand", 1f, null, null, t => hand.transform.position = start + (end - start) * t);
            // A negative elapsed makes Tweener.Update return before apply until delay seconds have
            // passed, so with delay 2 the hand rests at start for 2 seconds. The wait happens only
            // once, since each loop restarts elapsed at 0.
            tw.elapsed = -delay;
            tw.loop = true;
        }

        public static void setAlpha(this GameObject obj, float alpha)
        {
            Image img = obj.GetComponent<Image>();
            Color c = img.color;
            // The alpha is clamped, so 1.5 is stored as 1. The object must carry an Image, or
            // reading color throws.
            c.a = Mathf.Clamp01(alpha);
            img.color = c;
        }

        public static float getAlpha(this GameObject obj)
        {
            return obj.GetComponent<Image>().color.a;
        }

        /// <summary>The sum of the alphas; callers divide by Length.</summary>
        public static float getAlpha(this GameObject[] objs)
        {
            // An empty array gives 0, and alphas 0.25 and 1 give 1.25.
            float sum = 0;
            foreach (GameObject obj in objs)
                sum += obj.getAlpha();
            return sum;
        }

        public static Sprite GetSprite(this GameObject obj)
        {
            return obj.GetComponent<Image>().sprite;
        }

        /// <summary>With isNative, size is a percent of the sprite's native size.</summary>
        public static void SetSprite(this GameObject obj, Sprite spr, int size, bool isNative)
        {
            Image img = obj.GetComponent<Image>();
            img.sprite = spr;
            // With a null sprite or isNative false, size is ignored and the rect keeps its size.
            // Otherwise a native 200 by 100 sprite with size 50 ends at 100 by 50.
            if (isNative && spr != null)
            {
                img.SetNativeSize();
                RectTransform rt = obj.GetComponent<RectTransform>();
                rt.sizeDelta = rt.sizeDelta * (size / 100f);
            }
        }

        public static bool NameCheck(this GameObject obj)
        {
            int n;
            // True only when the whole name parses as an int, so "3" and "-1" pass but "Hair0"
            // does not.
            return int.TryParse(obj.name, out n);
        }

        public static void SetRotation(this GameObject obj, GameObject other)
        {
            obj.transform.eulerAngles = other.transform.eulerAngles;
        }

        public static void SetRotation(this GameObject obj, float x, float y, float z)
        {
            obj.transform.eulerAngles = new Vector3(x, y, z);
        }

        public static void SetScale(this GameObject obj, GameObject other)
        {
            obj.transform.localScale = other.transform.localScale;
        }

        public static void SetScale(this GameObject obj, float x, float y, float z)
        {
            obj.transform.localScale = new Vector3(x, y, z);
        }

        public static void SetPosition(this GameObject obj, GameObject other)
        {
            obj.transform.position = other.transform.position;
        }

        public static void SetPosition(this GameObject obj, Vector3 pos)
        {
            obj.transform.position = pos;
        }

        public static void SetLocalPosition(this GameObject obj, float x, float y, float z)
        {
            obj.transform.localPosition = new Vector3(x, y, z);
        }

        public static void SetPositionAndVisible(this GameObject obj, GameObject other, bool isVisible)
        {
            obj.SetPosition(other);
            obj.SetActive(isVisible);
        }

        public static void getMousePosition(this GameObject obj)
        {
            // Screen pixel x and y from Input.mousePosition go straight into the world position,
            // and z is kept from the object.
            Vector3 mouse = Input.mousePosition;
            obj.transform.position = new Vector3(mouse.x, mouse.y, obj.transform.position.z);
        }

        public static float getDistance(this GameObject obj, GameObject other)
        {
            return Vector3.Distance(obj.transform.position, other.transform.position);
        }

        /// <summary>Turns pointer events (drag and click) on or off, on the object and all under it.</summary>
        public static void EnableDrag(this GameObject obj, bool isEnable)
        {
            // Only EventTrigger and Button are switched; the objects stay active and visible. The
            // call recurses into every child, so enabling a parent also re-enables children that
            // were switched off on their own.
            EventTrigger trigger = obj.GetComponent<EventTrigger>();
            if (trigger != null)
                trigger.enabled = isEnable;
            Button btn = obj.GetComponent<Button>();
            if (btn != null)
                btn.enabled = isEnable;
            for (int i = 0; i < obj.transform.childCount; i++)
                obj.transform.GetChild(i).gameObject.EnableDrag(isEnable);
        }

        public static void EnableDrag(this GameObject[] objs, bool isEnable)
        {
            foreach (GameObject obj in objs)
                obj.EnableDrag(isEnable);
        }

        public static void popUp(this GameObject obj, float from, float to, float time, GameObject target = null, string method = null)
        {
            // The scale must be set first because scaleTo reads the current scale as its start:
            // popUp(0, 1, 0.5) shows scale 0.5 after 0.25 seconds.
            obj.SetScale(from, from, from);
            obj.scaleTo(to, to, to, time, target, method);
        }

        public static void scaleTo(this GameObject obj, float x, float y, float z, float time, GameObject target = null, string method = null)
        {
            Vector3 start = obj.transform.localScale, end = new Vector3(x, y, z);
            Tweener.Begin(obj, "scale", time, target, method, t => obj.transform.localScale = start + (end - start) * t);
        }

        public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time)
        {
            Vector3 start = from.transform.position, end = to.transform.position;
            // The start is from's position, not the object's own, so the object jumps there on its
            // first frame.
            Tweener.Begin(obj, "move", time, null, null, t => obj.transform.position = start + (end - start) * t);
        }

        /// <summary>Sends the value going from from to to over time to onUpdate each frame, then calls onComplete.</summary>
        public static void ValueUpdate(this GameObject obj, float from, float to, float time, GameObject target, string onUpdate, string onComplete)
        {
            // onUpdate gets the value as a message argument each frame: from 0 to 10 over 2
            // seconds, it gets 2.5 after 0.5 seconds. target must not be null, since the lambda
            // uses it every frame.
            Tweener.Begin(obj, "value", time, target, onComplete, t => target.SendMessage(onUpdate, from + (to - from) * t));
        }

        /// <summary>Shows or hides without deactivating, so the object's scripts keep running.</summary>
        public static void VisibleObj(this GameObject obj, bool isVisible)
        {
            obj.transform.localScale = isVisible ? Vector3.one : Vector3.zero;
        }

        public static void SetColor(this GameObject obj, Color color)
        {
            obj.GetComponent<Image>().color = color;
        }

        public static void FillValue(this GameObject obj, float value)
        {
            obj.GetComponent<Image>().fillAmount = value;
        }

        public static void EnableAnimation(this GameObject obj, bool isEnable)
        {
            obj.GetComponent<Animator>().enabled = isEnable;
        }

        public static void Play(this GameObject obj, string state, bool isActive)
        {
            obj.SetActive(isActive);
            obj.GetComponent<Animator>().Play(state);
        }

        public static void Active(this GameObject[] objs, bool isActive)
        {
            foreach (GameObject obj in objs)
                obj.SetActive(isActive);
        }

        public static void getObjectsFromGroup(this GameObject[] objs, GameObject parent)
        {
            // Child i fills slot i. The array's length sets the count, so extra children are
            // skipped, and a parent with fewer children than slots makes GetChild throw.
            for (int i = 0; i < objs.Length; i++)
                objs[i] = parent.transform.GetChild(i).gameObject;
        }

        /// <summary>Element i is true when level i is open in the string saved under levelMode.</summary>
        public static bool[] CheckLevels(this bool[] levels, string levelMode)
        {
            // A key never saved gives an empty string, so every level reads closed. With "101000"
            // and six slots, levels 0 and 2 are open, and slots past the string's end read closed;
            // the same array is filled and returned.
            string saved = PlayerPrefs.GetString(levelMode);
            for (int i = 0; i < levels.Length; i++)
                levels[i] = i < saved.Length && saved[i] == '1';
            return levels;
        }
    }

    /// <summary>
    /// Runs one tween on its object: apply gets the progress from 0 to 1 each frame, and at the end
    /// method is called on target by name. A new tween of the same kind on the object replaces it.
    /// </summary>
    public class Tweener : MonoBehaviour
    {
        /// <summary>
        /// Tweens of different kinds, such as scale and move, run side by side on one object; only
        /// a matching kind is replaced.
        /// </summary>
        public string kind;
        public float time, elapsed;
        public bool loop;
        public GameObject target;
        public string method;
        System.Action<float> apply;

        public static Tweener Begin(GameObject obj, string kind, float time, GameObject target, string method, System.Action<float> apply)
        {
            Stop(obj, kind);
            Tweener tw = obj.AddComponent<Tweener>();
            tw.kind = kind;
            tw.time = time;
            tw.target = target;
            tw.method = method;
            tw.apply = apply;
            return tw;
        }

        public static void Stop(GameObject obj, string kind)
        {
            foreach (Tweener tw in obj.GetComponents<Tweener>())
                if (tw.kind == kind)
                    Destroy(tw);
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            if (elapsed < 0)
                return;
            // A time of 0 or less finishes on the first frame with progress 1. Otherwise time 0.5
            // and elapsed 0.25 give 0.5.
            float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
            apply(t);
            if (t < 1)
                return;
            if (loop)
            {
                // Looping restarts from 0, dropping any overshoot past time, and never reaches the
                // callback.
                elapsed = 0;
                return;
            }
            Destroy(this);
            // apply(1) has already run, so the object holds its end value when the method arrives.
            // A tween lacking target or method just ends.
            if (target != null && method != null)
                target.SendMessage(method);
        }
    }
}
