// Stand-in for the Unity engine (not Unity's code, nor its API): the host side, the part that the
// Unity player and its physics play. Tests, the example and anyone who drives a level build the
// objects as a scene would hold them, then run frames, press keys and send trigger messages here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const float FrameTime = 1f / 60f;
        const double Epsilon = 1e-5;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> timed = new List<(Object, double)>();
        static readonly List<Object> pending = new List<Object>();
        static double clock;
        static long frameCount;
        static bool inFrame;

        static Engine() => Clear();

        /// <summary>
        /// One frame of 1/60 s times Time.timeScale, the given keys going down in it: Start for
        /// new behaviours, Update for all, then coroutines, then the destroys that are due.
        /// </summary>
        public static void Frame(params KeyCode[] pressed)
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            Input.down.UnionWith(pressed);
            inFrame = true;

            List<MonoBehaviour> behaviours = Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
                if (Runs(b)) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started) Send(b, "Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.stopped = true;
                if (!c.stopped && c.frame < frameCount && clock + Epsilon >= c.due) Step(c);
            }
            coroutines.RemoveAll(c => c.stopped);

            pending.AddRange(timed.Where(t => t.due <= clock + Epsilon).Select(t => t.obj));
            timed.RemoveAll(t => t.due <= clock + Epsilon);
            inFrame = false;
            Input.down.Clear();
            foreach (Object obj in pending) DestroyNow(obj);
            pending.Clear();
        }

        /// <summary>
        /// Frames with no key until that many seconds pass, unscaled.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-3); i > 0; i--) Frame();
        }

        /// <summary>
        /// A key held down for Input.GetKey, until released here.
        /// </summary>
        public static void Hold(KeyCode key, bool down)
        {
            if (down) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        public static void Axis(string name, float value) => Input.axes[name] = value;

        /// <summary>
        /// OnTriggerEnter to the behaviours of both objects, each given the other's collider,
        /// unless Physics.IgnoreCollision set the pair.
        /// </summary>
        public static void Enter(Collider a, Collider b) => Trigger("OnTriggerEnter", a, b);

        public static void Exit(Collider a, Collider b) => Trigger("OnTriggerExit", a, b);

        static void Trigger(string message, Collider a, Collider b)
        {
            if (Physics.Ignored(a, b)) return;
            foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, b);
            foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, a);
        }

        /// <summary>
        /// Sets a serialized field, private ones too, as a scene file does.
        /// </summary>
        public static void Set(Object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Members);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Makes the object an asset: out of the scene, with no Awake or Update and not found by
        /// the Find calls. Its Instantiate copies are live scene objects.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            return go;
        }

        /// <summary>
        /// Destroys the scene and resets time, input, cursor and the active scene.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            timed.Clear();
            pending.Clear();
            clock = 0;
            inFrame = false;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Input.down.Clear();
            Input.held.Clear();
            Input.axes.Clear();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Physics.Reset();
            SceneManager.Reset();
        }

        internal static bool InScene(GameObject go) => !go.destroyed && !go.transform.root.gameObject.asset;

        /// <summary>
        /// The scene's objects that are active in it.
        /// </summary>
        internal static IEnumerable<GameObject> Live() => objects.Where(go => InScene(go) && go.activeInHierarchy).ToList();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (behaviour.destroyed) return null;
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>
        /// Awake for the object's behaviours and its children's, once each, when it is active in
        /// the scene.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (!InScene(go) || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>
        /// Runs to the next yield: null waits a frame, WaitForSeconds scaled time.
        /// </summary>
        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) { c.stopped = true; return; }
            c.frame = frameCount;
            c.due = clock + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0) timed.Add((obj, clock + t));
            else if (inFrame) pending.Add(obj);
            else DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                objects.Remove(go);
                go.transform.Attach(null);
                foreach (Component c in go.components) c.destroyed = true;
            }
            else ((Component)obj).gameObject.components.Remove((Component)obj);
            obj.destroyed = true;
        }

        /// <summary>
        /// Copies the object with its children and components; references inside the copy point
        /// at the copy, as Unity's do. place sets where the copy stands before its Awake.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Transform parent, Action<GameObject> place)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Members))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized)
                            f.SetValue(pair.Value, MapCopy(f.GetValue(pair.Key), map));
            copy.transform.Attach(parent);
            place?.Invoke(copy);
            Awaken(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = original.tag, layer = original.layer, activeSelf = original.activeSelf
            };
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        static object MapCopy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapCopy(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapCopy(item, map));
                return copy;
            }
            return value;
        }
    }
}
