// Stand-in for the Unity engine (UnityEngine): the host's side - scenes, prefabs, the frame loop and the life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float frameStep = 0.05f;
        public static TextWriter logWriter = Console.Out;
        public static List<string> errors = new List<string>();
        public static bool quitRequested;

        // True from a scene's load until its first frame has run.
        public static bool firstFrameDue { get; private set; }

        private sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public int frame;
        }

        private static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        private static int pendingLoad = -1;
        internal static bool loading;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<(Object obj, double due)> timedDestroy = new List<(Object obj, double due)>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        private static GameObject hovered;

        internal static int activeSceneIndex { get; private set; } = -1;

        public static string activeSceneName => activeSceneIndex >= 0 ? scenes[activeSceneIndex].name : "";

        // ---- Host API ----

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void LoadScene(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= scenes.Count)
            {
                throw new ArgumentException("No scene with build index " + buildIndex + " is registered.");
            }
            LoadNow(buildIndex);
        }

        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                throw new ArgumentException("No scene named '" + name + "' is registered.");
            }
            LoadNow(index);
        }

        public static void MakePrefab(GameObject go)
        {
            go.prefabRoot = true;
        }

        /// <summary>
        /// Unity's frame also runs FixedUpdate, LateUpdate, physics and rendering. This step sends
        /// only Start, the mouse messages and Update, then ticks coroutines, invokes, animators and
        /// particle systems.
        /// </summary>
        public static void Step()
        {
            firstFrameDue = false;
            Time.Advance(frameStep);
            RunStarts();
            RunMouse();
            foreach (MonoBehaviour mb in LiveComponents<MonoBehaviour>())
            {
                if (mb.started && mb.isActiveAndEnabled)
                {
                    Send(mb, "Update");
                }
            }
            RunCoroutinesAndInvokes();
            foreach (Animator animator in LiveComponents<Animator>())
            {
                if (animator.isActiveAndEnabled)
                {
                    animator.Tick(Time.deltaTime);
                }
            }
            foreach (ParticleSystem particles in LiveComponents<ParticleSystem>())
            {
                if (particles.go.activeInHierarchy)
                {
                    particles.Tick(Time.deltaTime);
                }
            }
            ProcessDestroys();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadNow(index);
            }
            Input.EndFrame();
        }

        // Plays the event system's part: calls the handlers of T on the target's active and enabled components.
        public static void Execute<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in target.components.ToArray())
            {
                if (c is T handler && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        ReportException(e);
                    }
                }
            }
        }

        public static void Reset()
        {
            Unload();
            scenes.Clear();
            activeSceneIndex = -1;
            loading = false;
            Time.ResetClock();
            Input.ResetState();
            (errors ??= new List<string>()).Clear();
            quitRequested = false;
            PlayerPrefs.Forget();
        }

        // ---- Scenes ----

        internal static int SceneIndex(string name)
        {
            // Only exact scene names match here, while Unity's LoadScene also accepts a scene
            // path.
            return scenes.FindIndex(s => s.name == name);
        }

        internal static void RequestLoad(int index, string label)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = index;
        }

        private static void LoadNow(int index)
        {
            Unload();
            activeSceneIndex = index;
            loading = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                AwakeAndEnable(go);
            }
            firstFrameDue = true;
        }

        // Drops every object of the scene (prefabs too) and everything pending, without messages.
        private static void Unload()
        {
            // Unity sends OnDisable and OnDestroy to the objects of a scene it unloads. Here they
            // are only flagged destroyed, and their coroutines are flagged done.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            foreach (Coroutine co in coroutines)
            {
                co.done = true;
            }
            objects.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            pendingLoad = -1;
            hovered = null;
        }

        // ---- Objects and messages ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        // Active scene objects (not prefabs, not destroyed), in creation order.
        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    live.Add(go);
                }
            }
            return live;
        }

        private static List<T> LiveComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed)
                    {
                        found.Add(t);
                    }
                }
            }
            return found;
        }

        // The parameterless constructor (public or not) when there is one, so field initializers run.
        internal static object Construct(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // A script method by name, private ones too, on the type and its bases below MonoBehaviour.
        internal static MethodInfo FindMethod(Type type, string name, bool allowOneParameter)
        {
            (Type, string, bool) key = (type, name, allowOneParameter);
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract && (count == 0 || (allowOneParameter && count == 1)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (Exception e)
            {
                ReportException(e);
                return null;
            }
        }

        private static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo method = FindMethod(mb.GetType(), message, false);
            if (method != null)
            {
                Call(method, mb, null);
            }
        }

        private static void SendToAll(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void ReportException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Only the first three stack lines go into the log and into errors, whereas Unity's
            // console shows the whole trace.
            IEnumerable<string> stack = (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).Take(3);
            string text = string.Join("\n", new[] { "Exception: " + e.GetType().Name + ": " + e.Message }.Concat(stack));
            Debug.LogError(text);
            (errors ??= new List<string>()).Add(text);
        }

        // ---- Life cycle ----

        internal static void AwakeAndEnable(Component c)
        {
            if (c.go == null || !c.go.activeInHierarchy || !Awaken(c))
            {
                return;
            }
            if (c is Behaviour b)
            {
                Enable(b);
            }
        }

        // Awake, once, and the component waits for its Start; false when it was awake already.
        private static bool Awaken(Component c)
        {
            if (c.awoken || c.destroyed)
            {
                return false;
            }
            c.awoken = true;
            c.EngineAwake();
            if (c is MonoBehaviour mb)
            {
                pendingStart.Add(mb);
                Send(mb, "Awake");
            }
            return true;
        }

        // Awake of all the object's components, then OnEnable of its enabled behaviours.
        private static void AwakeAndEnable(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Awaken(c);
                }
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Enable(b);
                }
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (b.live || !b.awoken || b.disabled || !b.isActiveAndEnabled)
            {
                return;
            }
            b.live = true;
            b.EngineEnable();
            if (b is MonoBehaviour mb)
            {
                Send(mb, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live)
            {
                return;
            }
            b.live = false;
            if (b is MonoBehaviour mb)
            {
                Send(mb, "OnDisable");
            }
        }

        // The object and the descendants reached through active children (or all of them).
        private static List<GameObject> Subtree(GameObject root, bool activeChildrenOnly)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    if (!activeChildrenOnly || child.go.activeFlag)
                    {
                        list.Add(child.go);
                    }
                }
            }
            return list;
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (loading || wasActive == active)
            {
                return;
            }
            foreach (GameObject g in Subtree(go, true))
            {
                if (active)
                {
                    AwakeAndEnable(g);
                    continue;
                }
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        Disable(b);
                    }
                    if (c is MonoBehaviour mb)
                    {
                        StopOwned(mb, false);
                    }
                }
            }
        }

        private static void RunStarts()
        {
            // By index, so what a Start makes starts in the same frame too.
            for (int i = 0; i < pendingStart.Count; i++)
            {
                MonoBehaviour mb = pendingStart[i];
                if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            pendingStart.RemoveAll(mb => mb.started || mb.destroyed);
        }

        private static void RunMouse()
        {
            // Unity finds the target of OnMouse messages with a ray from the camera through the
            // screen point, and it also sends OnMouseOver, OnMouseUp and OnMouseDrag. Here the
            // mouse position is tested directly as a 2D point, and only enter, exit and down are
            // sent.
            Collider2D under = Physics2D.OverlapPoint(Input.mousePosition);
            GameObject now = under != null ? under.gameObject : null;
            if (!ReferenceEquals(now, hovered))
            {
                if (hovered != null)
                {
                    SendToAll(hovered, "OnMouseExit");
                }
                if (now != null)
                {
                    SendToAll(now, "OnMouseEnter");
                }
                hovered = now;
            }
            if (Input.mousePressedThisFrame && now != null)
            {
                SendToAll(now, "OnMouseDown");
            }
        }

        // ---- Coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.go == null || !owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            co.Resume();
            return co;
        }

        internal static void StopOwned(MonoBehaviour owner, bool invokesToo)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    co.done = true;
                }
            }
            if (invokesToo)
            {
                invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, due = Time.timeD + time, frame = Time.frameCount });
        }

        private static void RunCoroutinesAndInvokes()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.owner.destroyed)
                {
                    co.done = true;
                }
                if (!co.done && co.IsDue())
                {
                    co.Resume();
                }
            }
            coroutines.RemoveAll(co => co.done);
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (invoke.owner.destroyed)
                {
                    invokes.Remove(invoke);
                }
                else if (Time.frameCount > invoke.frame && Time.timeD >= invoke.due - 1e-6)
                {
                    invokes.Remove(invoke);
                    MethodInfo method = FindMethod(invoke.owner.GetType(), invoke.methodName, false);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.methodName + " couldn't be called.");
                    }
                    else
                    {
                        Call(method, invoke.owner, null);
                    }
                }
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            // There is no check for prefab roots. Unity refuses to destroy an asset and logs an
            // error, while here an object marked by MakePrefab is destroyed like any scene object.
            if (obj == null)
            {
                return;
            }
            if (t > 0f)
            {
                timedDestroy.Add((obj, Time.timeD + t));
            }
            else if (!obj.destroyQueued)
            {
                obj.destroyQueued = true;
                pendingDestroy.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            foreach ((Object obj, double due) timed in timedDestroy.ToArray())
            {
                if (Time.timeD >= timed.due - 1e-6)
                {
                    timedDestroy.Remove(timed);
                    ScheduleDestroy(timed.obj, 0f);
                }
            }
            for (int round = 0; round < 100 && pendingDestroy.Count > 0; round++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            objects.RemoveAll(go => go.destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                return;
            }
            List<GameObject> gameObjects = obj is GameObject root ? Subtree(root, false) : new List<GameObject>();
            List<Component> parts = obj is Component single ? new List<Component> { single } : gameObjects.SelectMany(g => g.components).ToList();
            foreach (Component c in parts)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                }
            }
            foreach (Component c in parts)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                    StopOwned(mb, true);
                }
            }
            if (obj is GameObject top)
            {
                top.transform.SetParentRaw(null, true);
            }
            else if (obj is Component component && component.go != null)
            {
                component.go.components.Remove(component);
            }
            foreach (Component c in parts)
            {
                c.destroyed = true;
            }
            foreach (GameObject g in gameObjects)
            {
                g.destroyed = true;
            }
            obj.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(source, null, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                foreach (FieldInfo field in SerializedFields(from.GetType()))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
                if (from is Behaviour b)
                {
                    ((Behaviour)to).disabled = b.disabled;
                }
                to.CopyEngineState(from);
            }
            clone.objectName = source.objectName + "(Clone)";
            if (parent != null)
            {
                clone.transform.position = source.transform.localPosition;
                clone.transform.rotation = source.transform.localRotation;
                clone.transform.SetParentRaw(parent, false);
            }
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            if (!loading && clone.activeInHierarchy)
            {
                foreach (GameObject g in Subtree(clone, true))
                {
                    AwakeAndEnable(g);
                }
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject clone = new GameObject(source.objectName);
            clone.activeFlag = source.activeFlag;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (parent == null)
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            else
            {
                clone.transform.SetParentRaw(parent, true);
                clone.transform.localPosition = source.transform.localPosition;
                clone.transform.localRotation = source.transform.localRotation;
            }
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = (Component)Construct(c.GetType());
                    clone.Attach(copy);
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.go, clone.transform, map, pairs);
            }
            return clone;
        }

        // Fields Unity would serialize: public ones and [SerializeField] ones, not static, readonly or [NonSerialized].
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!serializedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        // Any field type passes this filter, while Unity skips fields it cannot
                        // serialize, such as dictionaries, delegates and interface-typed fields.
                        // Such values reach CopyValue and end up shared with the clone.
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                serializedFields[type] = fields;
            }
            return fields;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return MapReference(o, map);
                case UnityEvent e:
                    return e.Clone();
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    // Multi-dimensional arrays are copied shallowly here. Unity does not serialize
                    // them, so its clone keeps whatever the new object's field initializer sets.
                    if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            arrayCopy.SetValue(MapReference(array.GetValue(i), map), i);
                        }
                    }
                    return arrayCopy;
                // Only List<> is copied. Elements that are not Objects stay shared with the
                // original, whereas Unity copies serializable elements.
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(MapReference(item, map));
                    }
                    return listCopy;
                // Instances of plain serializable classes are shared between original and clone,
                // and Object references inside them or inside structs are not remapped. Unity
                // copies such values field by field and remaps references that point into the
                // copied hierarchy.
                default:
                    return value;
            }
        }

        private static object MapReference(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }
    }
}
