// Stand-in for the Unity player's loop and its globals (Time, Input, KeyCode, Screen, Cursor,
// Application), and Instantiate's cloning. Host is this stand-in's own: the program that plays the
// host's part (example/) builds the objects, then runs frames at a fixed step and feeds the input.
// A frame: physics triggers, engine components, mouse messages, Start, Update, coroutines,
// OnAnimatorMove, LateUpdate, end-of-frame coroutines, then the destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        static GameObject hovered, pressed;

        /// <summary>Time.deltaTime of every frame.</summary>
        public static float FixedStep = 1f / 30f;
        /// <summary>Debug.Log and the exceptions of scripts.</summary>
        public static Action<string> Log = s => Console.Error.WriteLine(s);
        /// <summary>Called at the end of every frame.</summary>
        public static Action AfterFrame;
        public static bool QuitRequested { get; internal set; }

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>Marks an inactive template: never found, never run; Instantiate gives an active copy.</summary>
        public static GameObject Prefab(GameObject go) { go.isPrefab = true; return go; }

        /// <summary>Destroys everything and clears the clock, the input and the saved-game cache.</summary>
        public static void Reset()
        {
            objects.Clear(); components.Clear(); pendingDestroys.Clear();
            Coroutines.running.Clear();
            hovered = pressed = null;
            Time.Reset(); Input.Reset(); Physics.Reset();
            QuitRequested = false;
            AfterFrame = null;
            PlayerPrefs.Reload();
        }

        /// <summary>Runs frames until that much game time has passed (or the game quits).</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !QuitRequested) Frame();
        }

        /// <summary>Three frames: the mouse moves to the point, the left button goes down, then up.</summary>
        public static void Click(Vector3 screenPos)
        {
            Input.mousePosition = screenPos;
            Frame();
            Input.mouseHeld[0] = true; Input.mouseDown[0] = true; Input.anyKeyDownValue = true;
            Frame();
            Input.mouseHeld[0] = false; Input.mouseUp[0] = true;
            Frame();
        }

        /// <summary>One frame with the key pressed.</summary>
        public static void Key(KeyCode key)
        {
            Input.keysDown.Add(key); Input.anyKeyDownValue = true;
            Frame();
        }

        public static void Frame()
        {
            Time.Advance(FixedStep);
            Physics.Step();
            foreach (var c in components.ToArray())
                if (!c.destroyed && !(c is MonoBehaviour) && c.gameObject.activeInHierarchy) Guard(c.EngineUpdate);
            MouseMessages();
            for (int i = 0; i < components.Count; i++)
                if (components[i] is MonoBehaviour mb && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null);
                }
            Broadcast("Update", null);
            Coroutines.Resume(false);
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    var anim = mb.GetComponent<Animator>();
                    if (anim != null && anim.enabled)
                    {
                        Messages.Send(mb, "OnAnimatorMove", null);
                        Messages.Send(mb, "OnAnimatorIK", 0);
                    }
                }
            Broadcast("LateUpdate", null);
            Coroutines.Resume(true);
            foreach (var d in pendingDestroys.ToArray())
                if (d.time <= Time.time + 1e-5f) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            components.RemoveAll(c => c.destroyed);
            Input.EndFrame();
            AfterFrame?.Invoke();
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception ex) { Debug.LogException(ex); }
        }

        static void Broadcast(string message, object arg)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled && !mb.destroyed) Messages.Send(mb, message, arg);
        }

        static void SendToObject(GameObject go, string message, object arg)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, message, arg);
        }

        /// <summary>OnMouse messages to the object whose collider the camera ray through the mouse hits first.</summary>
        static void MouseMessages()
        {
            GameObject target = null;
            var cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                target = hit.collider.gameObject;
            if (hovered != target)
            {
                if (hovered != null) SendToObject(hovered, "OnMouseExit", null);
                hovered = target;
                SendToObject(target, "OnMouseEnter", null);
            }
            SendToObject(target, "OnMouseOver", null);
            if (Input.mouseDown[0]) { pressed = target; SendToObject(target, "OnMouseDown", null); }
            if (Input.mouseUp[0] && pressed != null)
            {
                SendToObject(pressed, "OnMouseUp", null);
                if (pressed == target) SendToObject(target, "OnMouseUpAsButton", null);
                pressed = null;
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Track(Component c) { components.Add(c); }

        /// <summary>Awake and OnEnable of a script added to an active object.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Messages.Send(mb, "Awake", null); }
            if (mb.enabled && !mb.destroyed) Messages.Send(mb, "OnEnable", null);
        }

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (var child in go.transform.children.ToArray()) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Messages.Send(mb, "OnDisable", null);
            Coroutines.StopAll(go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t) { pendingDestroys.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivated(go);
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken) Messages.Send(mb, "OnDestroy", null);
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
                go.transform.DetachFromParent();
                go.destroyed = true;
                objects.Remove(go);
                Coroutines.StopAll(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnDisable", null);
                    Messages.Send(mb, "OnDestroy", null);
                    Coroutines.Stop(mb, c => true);
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }
    }

    /// <summary>Instantiate: copies an object with its children and components.</summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go, parent, place, pos, rot);
            if (original is Component c)
            {
                var copy = CloneTree(c.gameObject, parent, place, pos, rot);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var asset = (Object)Activator.CreateInstance(original.GetType(), true);
            map[original] = asset;
            CopyFields(original, asset, map, typeof(Object), false);
            asset.name = original.name + "(Clone)";
            return asset;
        }

        static GameObject CloneTree(GameObject original, Transform parent, bool place, Vector3 pos, Quaternion rot)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var root = Create(original, map, pairs);
            root.name = original.name + "(Clone)";
            if (original.isPrefab) root.activeSelfValue = true;
            foreach (var (src, dst) in pairs)
            {
                bool script = src is MonoBehaviour && src.GetType().Assembly != typeof(Object).Assembly;
                CopyFields(src, dst, map, src is MonoBehaviour ? typeof(MonoBehaviour) : src is Behaviour ? typeof(Behaviour) : typeof(Component), script);
                if (src is Behaviour sb) ((Behaviour)dst).SetEnabledSilently(sb.enabled);
            }
            if (parent != null) root.transform.SetParentQuietly(parent);
            if (place) { root.transform.position = pos; root.transform.rotation = rot; }
            foreach (var (src, dst) in pairs) { Host.Track(dst); dst.OnAttached(); }
            if (root.activeInHierarchy) Host.Activated(root);
            return root;
        }

        static GameObject Create(GameObject original, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelfValue = original.activeSelfValue;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType());
                d.AttachTo(copy);
                copy.components.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in original.transform.children)
                Create(child.gameObject, map, pairs).transform.SetParentQuietly(copy.transform);
            return copy;
        }

        /// <summary>A script's serialized fields of a serializable class are never null, as in Unity.</summary>
        internal static void FillSerialized(Component c)
        {
            if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Object).Assembly) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    var ft = f.FieldType;
                    if (f.GetValue(c) != null || ft.IsArray || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (!ft.IsClass || ft.GetCustomAttribute<SerializableAttribute>() == null || ft.Assembly == typeof(object).Assembly) continue;
                    if ((f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttribute<SerializeField>() != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        /// <summary>Copies the fields declared below stopAt; a script copies only what Unity serializes.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, Type stopAt, bool serializedOnly)
        {
            for (var t = src.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (serializedOnly && !(f.IsPublic && !f.IsNotSerialized) && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, Map(f.GetValue(src), map));
                }
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (t.IsValueType) return v;
            if (map.TryGetValue(v, out var seen)) return seen;
            if (t.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var e in list) n.Add(Map(e, map));
                return n;
            }
            if (v is IDictionary dict)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                map[v] = n;
                foreach (DictionaryEntry e in dict) n[e.Key] = Map(e.Value, map);
                return n;
            }
            if (t.GetCustomAttribute<SerializableAttribute>() != null && t.Assembly != typeof(object).Assembly)
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, map, typeof(object), false);
                return n;
            }
            return v;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get { return deltaTime; } set { } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float step) { frameCount++; deltaTime = step * timeScale; time += deltaTime; }
        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3], mouseHeld = new bool[3];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool anyKeyDownValue;

        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool anyKeyDown { get { return anyKeyDownValue; } }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
            keysDown.Clear();
            anyKeyDownValue = false;
        }
        internal static void Reset() { EndFrame(); for (int i = 0; i < 3; i++) mouseHeld[i] = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>Ends the host's run; PlayerPrefs are written on the way out, as Unity does.</summary>
        public static void Quit() { PlayerPrefs.Save(); Host.QuitRequested = true; }
    }
}
