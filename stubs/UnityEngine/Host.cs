// The engine's stand-in (not the engine itself): the host's side, which runs the scripts' messages
// in the engine's order, and the calls through which the example plays the engine's part (load a
// scene built inactive, run frames, press keys, touch, tap buttons, read what is there, and start
// again).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeatRate;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<string> labels = new List<string>();
        static bool loading = true;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// How many exceptions the scripts have thrown since the last Reset.
        /// </summary>
        public static int Errors { get; private set; }

        /// <summary>
        /// Every object in the scene, in the order it was made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>
        /// The GUI labels drawn in the last frame.
        /// </summary>
        public static IReadOnlyList<string> Labels { get { return labels; } }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>
        /// Wakes the scene built so far, object by object in the order it was made; objects built
        /// inactive wait until they are activated.
        /// </summary>
        public static void Load()
        {
            loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                Refresh(go);
            }
        }

        /// <summary>
        /// Destroys every object and starts the clock, input and random numbers again, for a new
        /// scene; with firstLaunch the stored PlayerPrefs go too.
        /// </summary>
        public static void Reset(bool firstLaunch)
        {
            loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            coroutines.Clear();
            invocations.Clear();
            destroys.Clear();
            contacts.Clear();
            labels.Clear();
            loading = true;
            QuitRequested = false;
            Errors = 0;
            Time.Reset();
            Input.EndFrame();
            Input.mouseHeld = false;
            Random.InitState(0);
            PlayerPrefs.Reload(firstLaunch);
            RenderSettings.skybox = null;
        }

        public static void Key(KeyCode key, bool down)
        {
            Input.Key(key, down);
        }

        public static void Touch(Vector2 position)
        {
            Input.mousePosition = position;
            Input.mouseDown = true;
            Input.mouseHeld = true;
        }

        public static void Drag(Vector2 position)
        {
            Input.mousePosition = position;
        }

        public static void Release()
        {
            Input.mouseHeld = false;
            Input.mouseUp = true;
        }

        /// <summary>
        /// Taps a button or toggle as a finger would: only when it, its panels and their groups are
        /// active, visible and interactable, and no later visible panel of its canvas lies over it.
        /// Pointer down and up reach its handlers, then a button calls its listeners and a toggle
        /// flips.
        /// </summary>
        public static bool Click(GameObject go)
        {
            Selectable selectable = go.GetComponent<Selectable>();
            if (selectable == null || !selectable.interactable || !go.activeInHierarchy)
            {
                return false;
            }
            Transform top = go.transform;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && (group.alpha <= 0 || !group.interactable || !group.blocksRaycasts))
                {
                    return false;
                }
                if (t.parent != null)
                {
                    top = t;
                }
            }
            Transform canvas = top.parent;
            for (int i = canvas == null ? 0 : canvas.children.IndexOf(top) + 1; canvas != null && i < canvas.childCount; i++)
            {
                CanvasGroup over = canvas.GetChild(i).GetComponent<CanvasGroup>();
                if (over != null && over.gameObject.activeSelf && over.alpha > 0 && over.blocksRaycasts)
                {
                    return false;
                }
            }
            PointerEventData data = new PointerEventData();
            foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(data);
            }
            foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler>())
            {
                handler.OnPointerUp(data);
            }
            if (selectable is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
            }
            else if (selectable is Button button)
            {
                button.onClick.Invoke();
            }
            return true;
        }

        /// <summary>
        /// One frame of the given length: Start for new scripts, FixedUpdate and physics, Update,
        /// coroutines and invokes, LateUpdate, OnGUI, then the destroys that are due.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.onEnabled)
                    {
                        scripts.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.onEnabled && !mb.started)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // FixedUpdate and the physics step run once per frame whenever the frame has any
            // length. The engine runs them on a fixed timestep, zero or several times per frame. A
            // 0.1 second frame gives one FixedUpdate here, where the engine, with its default 0.02
            // second step, would run five.
            if (Time.deltaTime > 0)
            {
                Broadcast(scripts, "FixedUpdate");
                PhysicsStep();
            }
            Broadcast(scripts, "Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.frame < Time.frameCount && coroutine.resumeTime <= Time.time && coroutines.Contains(coroutine))
                {
                    Step(coroutine);
                }
            }
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (invocation.due <= Time.time && invocations.Contains(invocation))
                {
                    if (invocation.repeatRate < 0)
                    {
                        invocations.Remove(invocation);
                    }
                    invocation.due += invocation.repeatRate;
                    Send(invocation.owner, invocation.method);
                }
            }
            Broadcast(scripts, "LateUpdate");
            labels.Clear();
            Broadcast(scripts, "OnGUI");
            Input.EndFrame();
            foreach (KeyValuePair<Object, float> pair in destroys.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    destroys.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
        }

        static void Broadcast(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.onEnabled && mb.started)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void Report(string where, Exception e)
        {
            Errors++;
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }

        /// <summary>
        /// Calls the named message on the script, private or inherited, when it has one.
        /// </summary>
        static object Send(MonoBehaviour mb, string message, object arg = null)
        {
            Type type = mb.GetType();
            int count = arg == null ? 0 : 1;
            if (!methods.TryGetValue((type, message, count), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name == message && m.GetParameters().Length == count)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                methods[(type, message, count)] = method;
            }
            try
            {
                return method == null ? null : method.Invoke(mb, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(type.Name + "." + message, e.InnerException);
                return null;
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> found = new List<GameObject> { go };
            for (int i = 0; i < found.Count; i++)
            {
                foreach (Transform child in found[i].transform.children)
                {
                    found.Add(child.gameObject);
                }
            }
            return found;
        }

        static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Awaken(c);
            }
        }

        /// <summary>
        /// Brings a script's messages in step with its object: Awake once it is first active, then
        /// OnEnable or OnDisable as it turns on or off.
        /// </summary>
        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed)
            {
                return;
            }
            if (!loading && !mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool on = !loading && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
            if (on && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
            else if (!on && mb.onEnabled)
            {
                mb.onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>
        /// Deactivation stops the coroutines of the objects below, as the engine does.
        /// </summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (loading || wasActive == go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject o in Subtree(go))
            {
                Refresh(o);
                if (wasActive)
                {
                    coroutines.RemoveAll(co => co.owner.gameObject == o);
                }
            }
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, copies);
            foreach (Object o in copies.Values)
            {
                if (o is MonoBehaviour mb)
                {
                    PointAtCopies(mb, copies);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject o in Subtree(copy))
            {
                Refresh(o);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original);
            copies[original] = copy;
            objects.Add(copy);
            foreach (Component c in original.components)
            {
                Component component = c.Copy();
                copy.Attach(component);
                copies[c] = component;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copies).transform.Link(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// A script's references to objects of the copied hierarchy, alone or in arrays, are pointed
        /// at their copies.
        /// </summary>
        static void PointAtCopies(MonoBehaviour mb, Dictionary<Object, Object> copies)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object value = field.GetValue(mb);
                    if (value is Object o && copies.TryGetValue(o, out Object copy))
                    {
                        field.SetValue(mb, copy);
                    }
                    else if (value is Object[] array)
                    {
                        Array pointed = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] is Object element && copies.TryGetValue(element, out Object elementCopy))
                            {
                                pointed.SetValue(elementCopy, i);
                            }
                        }
                        field.SetValue(mb, pointed);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // No OnDestroy message is sent to destroyed scripts here, whereas the engine sends
            // OnDestroy to each destroyed script that had been awoken.
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject o in tree)
                {
                    o.destroyed = true;
                    Refresh(o);
                    objects.Remove(o);
                    foreach (Component c in o.components)
                    {
                        c.destroyed = true;
                    }
                }
                go.transform.Unlink();
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                if (component is MonoBehaviour mb && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Send(mb, "OnDisable");
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
            coroutines.RemoveAll(co => co.owner.destroyed);
            invocations.RemoveAll(invocation => invocation.owner.destroyed);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(invocation => invocation.owner == owner && invocation.method == method);
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits game time.
        /// </summary>
        internal static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(coroutine.owner.GetType().Name + " coroutine", e);
                more = false;
            }
            coroutines.Remove(coroutine);
            if (more)
            {
                // Any other yielded value, such as a nested IEnumerator or a WaitForEndOfFrame,
                // only waits one frame here. The engine runs a yielded IEnumerator as a nested
                // coroutine and resumes the outer one when it ends.
                WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                coroutine.frame = Time.frameCount;
                coroutine.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
                coroutines.Add(coroutine);
            }
        }

        internal static List<BoxCollider> Colliders()
        {
            List<BoxCollider> found = new List<BoxCollider>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is BoxCollider box && box.enabled)
                        {
                            found.Add(box);
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Moves bodies that are not kinematic, then sends trigger messages for overlapping pairs
        /// where either box is a trigger, else OnCollisionEnter; a pair needs a Rigidbody on one
        /// side, as in the engine.
        /// </summary>
        static void PhysicsStep()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic && go.activeInHierarchy)
                {
                    // Bodies keep the velocity they were given: no gravity is added, and no
                    // contact pushes bodies apart. The engine's Rigidbody falls under gravity by
                    // default and resolves collisions.
                    go.transform.position += rb.velocity * Time.deltaTime;
                    float turn = rb.angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg;
                    if (turn > 0)
                    {
                        go.transform.rotation = Quaternion.AngleAxis(turn, rb.angularVelocity) * go.transform.rotation;
                    }
                }
            }
            // Only enabled BoxColliders take part here, whereas the engine also handles sphere,
            // capsule, mesh and other collider shapes.
            List<BoxCollider> boxes = Colliders();
            int n = boxes.Count;
            Vector3[][] box = new Vector3[n][];
            bool[] body = new bool[n];
            for (int i = 0; i < n; i++)
            {
                box[i] = boxes[i].GetBox();
                for (Transform t = boxes[i].transform; t != null && !body[i]; t = t.parent)
                {
                    body[i] = t.GetComponent<Rigidbody>() != null;
                }
            }
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!(body[i] || body[j]) || a.gameObject == b.gameObject || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    bool overlap = BoxCollider.Overlap(box[i], box[j]);
                    bool was = contacts.Contains((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    string message = null;
                    if (overlap)
                    {
                        touching.Add((a, b));
                        // Solid contacts get only OnCollisionEnter here. The engine also sends
                        // OnCollisionStay while the colliders touch and OnCollisionExit when they
                        // part.
                        message = !was ? (trigger ? "OnTriggerEnter" : "OnCollisionEnter") : trigger ? "OnTriggerStay" : null;
                    }
                    else if (was && trigger)
                    {
                        message = "OnTriggerExit";
                    }
                    contacts.Remove((a, b));
                    if (overlap)
                    {
                        contacts.Add((a, b));
                    }
                    if (message != null)
                    {
                        SendToObject(a.gameObject, message, trigger ? (object)b : new Collision(b.gameObject));
                        SendToObject(b.gameObject, message, trigger ? (object)a : new Collision(a.gameObject));
                        box[i] = a.GetBox();
                        box[j] = b.GetBox();
                    }
                }
            }
            contacts.IntersectWith(touching);
        }

        static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.onEnabled)
                {
                    Send(mb, message, arg);
                }
            }
        }
    }
}
