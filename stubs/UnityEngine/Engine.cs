// Stand-in of the Unity engine's player loop, and the entry that the host's part (a test, the
// example) drives it with: see README.md beside this file. Not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Action> pendingEvents = new List<Action>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Scene activeScene;
        static object pendingLoad;
        static List<GameObject> built;
        static bool inFrame;

        internal static Scene ActiveScene => activeScene;
        static bool Building => built != null;

        /// <summary>Empties the world: objects, scenes, time, input and cursor (the web settings stay).</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingEvents.Clear();
            scenes.Clear();
            activeScene = default;
            pendingLoad = null;
            built = null;
            inFrame = false;
            Time.Reset();
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Physics.Reset();
            AssetBundle.loadedFiles.Clear();
        }

        /// <summary>Adds a scene to the build list: its name and the method that makes its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a scene now (from the host) or at the end of the frame (from a script).</summary>
        public static void LoadScene(int buildIndex) => RequestLoad(buildIndex);
        public static void LoadScene(string name) => RequestLoad(name);

        static void RequestLoad(object which)
        {
            // A call from the host loads the scene before returning. Unity's
            // SceneManager.LoadScene never does this, because the load is always applied in the
            // next frame.
            if (inFrame) pendingLoad = which;
            else Load(which);
        }

        /// <summary>Runs frames, each deltaTime seconds long (unless Time.captureFramerate is set).</summary>
        public static void Run(int frames = 1, float deltaTime = 0.02f)
        {
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        /// <summary>Hands a UI event (a handler call) to the event system: it runs in the next frame.</summary>
        public static void SendEvent(Action handlerCall) => pendingEvents.Add(handlerCall);

        /// <summary>Makes an object a prefab: out of the scene, never woken; Instantiate copies it into the scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject o in Tree(go))
            {
                objects.Remove(o);
                built?.Remove(o);
                behaviours.RemoveAll(b => b.gameObject == o);
            }
            return go;
        }

        /// <summary>Quits the application: OnApplicationQuit to every active script.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.awoken && b.gameObject.activeInHierarchy) Send(b, "OnApplicationQuit");
        }

        static void Frame(float deltaTime)
        {
            inFrame = true;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Action[] events = pendingEvents.ToArray();
            pendingEvents.Clear();
            foreach (Action e in events) Guard(e);
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    if (b is MonoBehaviour) Send(b, "Update");
                    else b.EngineUpdate();
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c.waitingFor)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            Physics.SendTriggers();
            Object[] doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in doomed) DestroyNow(o);
            inFrame = false;
            if (pendingLoad != null)
            {
                object which = pendingLoad;
                pendingLoad = null;
                Load(which);
            }
        }

        static void Load(object which)
        {
            int index = which is int i ? i : scenes.FindIndex(s => s.name == (string)which);
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + which + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(root);
            activeScene = new Scene(scenes[index].name, index);
            built = new List<GameObject>();
            List<GameObject> made = built;
            try { Guard(scenes[index].build); }
            finally { built = null; }
            foreach (GameObject go in made)
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                    if (!b.awoken && !go.destroyed && go.activeInHierarchy && objects.Contains(go)) Wake(b);
        }

        internal static void Register(GameObject go)
        {
            go.owner = activeScene;
            objects.Add(go);
            built?.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return MakeRect(go);
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (go.GetComponent(r.type) == null) AddComponent(go, r.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            Browser.Bind(type.Assembly);
            if (c is Behaviour b && objects.Contains(go))
            {
                behaviours.Add(b);
                if (!Building && go.activeInHierarchy) Wake(b);
            }
            return c;
        }

        /// <summary>UI objects have a RectTransform in place of their Transform.</summary>
        static RectTransform MakeRect(GameObject go)
        {
            if (go.transform is RectTransform rect) return rect;
            Transform old = go.transform;
            rect = new RectTransform { gameObject = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            foreach (Transform child in old.children) { child.parentTransform = rect; rect.children.Add(child); }
            go.components[0] = rect;
            go.transform = rect;
            return rect;
        }

        static void Wake(Behaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            if (b.isActiveAndEnabled) Enabled(b, true);
        }

        static void Enabled(Behaviour b, bool on)
        {
            if (b is MonoBehaviour) Send(b, on ? "OnEnable" : "OnDisable");
            else if (on) b.EngineEnabled();
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (Building || was == go.activeInHierarchy || !objects.Contains(go)) return;
            if (value) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!b.awoken) Wake(b);
                else if (b.isEnabled) Enabled(b, true);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                if (b.awoken && b.isEnabled) Enabled(b, false);
            coroutines.RemoveAll(c => c.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (!Building && b.awoken && b.gameObject.activeInHierarchy) Enabled(b, value);
        }

        /// <summary>
        /// The object is destroyed at once when this is called from outside a frame. Unity always
        /// delays destruction until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            if (inFrame) pendingDestroy.Add(obj);
            else DestroyNow(obj);
        }

        /// <summary>
        /// A Transform falls through to the last branch and is only flagged as destroyed. It stays
        /// on its object but then compares equal to null. Unity refuses to destroy a Transform and
        /// logs an error instead.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (GameObject o in Tree(go).Reverse())
                {
                    foreach (Behaviour b in o.components.OfType<Behaviour>())
                        if (b.awoken) Send(b, "OnDestroy");
                    foreach (Component c in o.components) c.destroyed = true;
                    o.destroyed = true;
                    objects.Remove(o);
                    behaviours.RemoveAll(b => b.gameObject == o);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.isActiveAndEnabled) Enabled(b, false);
                    Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (placed) copy.transform.SetPositionAndRotation(position, rotation);
            else if (parent != null) copy.transform.SetParent(parent, false);
            else copy.transform.SetPositionAndRotation(source.transform.position, source.transform.rotation);
            foreach (GameObject o in Tree(copy)) Register(o);
            foreach (GameObject o in Tree(copy))
                foreach (Behaviour b in o.components.OfType<Behaviour>()) behaviours.Add(b);
            if (!Building && copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = CreateDetached(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            if (source.transform is RectTransform) MakeRect(copy);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Copy(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>A new object outside the scene's lists (Instantiate registers it when it is whole).</summary>
        static GameObject CreateDetached(string name)
        {
            List<GameObject> keep = built;
            built = null;
            var go = new GameObject(name);
            objects.Remove(go);
            built = keep;
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>
        /// Every instance field is copied, including private fields that are not serialized, and
        /// reference values that are not Objects, such as a List&lt;int&gt;, end up shared by the
        /// original and the clone. Unity copies only serialized fields, and the clone gets its own
        /// copies of them.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).isEnabled = fb.isEnabled;
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is IList list && (value is Array || value.GetType().IsGenericType)
                        && typeof(Object).IsAssignableFrom(value is Array ? value.GetType().GetElementType() : value.GetType().GetGenericArguments()[0]))
                    {
                        IList copy = value is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(value.GetType(), list);
                        for (int i = 0; i < copy.Count; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out Object m)) copy[i] = m;
                        value = copy;
                    }
                    f.SetValue(to, value);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                // The caller receives a Coroutine that never runs, whereas Unity returns null in
                // this case.
                return c;
            }
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static bool Ready(object waitingFor) => waitingFor switch
        {
            AsyncOperation op => op.isDone,
            Coroutine c => c.done,
            _ => true,
        };

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingFor = top.Current;
                return;
            }
            c.done = true;
        }

        /// <summary>Calls a script's message (Awake, Start, Update, OnTriggerEnter, …) of any access, if it has one.</summary>
        internal static void Send(Behaviour b, string message, object argument = null)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
