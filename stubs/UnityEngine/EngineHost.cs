// Stand-in for Unity's player loop. Not part of Unity's API: the host (example/ and the tests) runs
// frames through it. Each frame: Start for new behaviours, Update, coroutines,
// tweens, LateUpdate, then the objects destroyed during the frame, then time moves on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Transform> s_Roots = new List<Transform>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        /// <summary>Seconds a frame lasts (30 frames a second unless set).</summary>
        public static float FrameSeconds = 1f / 30f;
        /// <summary>When true an exception in a script message is thrown on to the host instead of logged.</summary>
        public static bool ThrowExceptions;
        /// <summary>Runs before DOTween's update each frame (the DOTween stand-in sets it).</summary>
        internal static Action<float, float> TweenUpdate;
        internal static Action TweenReset;

        public static int FrameCount { get; private set; }

        internal static IEnumerable<Transform> SceneRoots() { return s_Roots.Where(r => !r.gameObject.m_IsAsset && !r.m_Destroyed).ToArray(); }
        internal static void AddRoot(Transform t) { if (!s_Roots.Contains(t)) s_Roots.Add(t); }
        internal static void RemoveRoot(Transform t) { s_Roots.Remove(t); }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            // No FixedUpdate is ever sent in this stub's frame, unlike Unity's player loop, which
            // calls it on a fixed timestep.
            float dt = FrameSeconds * Time.timeScale;
            Time.deltaTime = dt;
            Time.unscaledDeltaTime = FrameSeconds;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    if (Send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled) Send(mb, "Update");
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed) continue;
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                {
                    if (!co.m_Done) Guard(co.Step);
                }
                mb.m_Coroutines.RemoveAll(c => c.m_Done);
            }
            TweenUpdate?.Invoke(dt, FrameSeconds);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            }
            foreach (var d in s_DestroyQueue.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    s_DestroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            FrameCount++;
            Time.time += dt;
            Time.unscaledTime += FrameSeconds;
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float seconds) { float end = Time.unscaledTime + seconds; while (Time.unscaledTime < end) Frame(); }
        /// <summary>Runs frames until the condition holds; false when maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Host only: a prefab that is not in the scene, as a bundle's blank placeholder is: the other components first,
        /// then the behaviour, whose serialized object references are filled with blank placeholders and arrays left empty.</summary>
        public static GameObject BlankPrefab(string name, Type behaviour, params Type[] components) { return Cloner.Placeholder(name, behaviour, components); }

        /// <summary>Host only: count blank objects for an array field of the owner (child objects for components).</summary>
        public static T[] Blanks<T>(Component owner, string name, int count) where T : Object
        {
            var items = new T[count];
            for (int i = 0; i < count; i++) items[i] = (T)Cloner.Blank(typeof(T), name + i, owner.gameObject, 0);
            return items;
        }

        /// <summary>Sends OnApplicationPause to every live behaviour, as the device does when the app goes to the background.</summary>
        public static void Pause(bool paused) { foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (mb.isActiveAndEnabled) Send(mb, "OnApplicationPause", paused); }

        /// <summary>Destroys every object of the scene and clears timers and tweens.</summary>
        public static void Reset()
        {
            foreach (Transform root in s_Roots.ToArray()) DestroyNow(root.gameObject);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            TweenReset?.Invoke();
            Time.timeScale = 1f;
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Awake(mb);
        }

        private static void Awake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.m_EnabledCalled) return;
            mb.m_EnabledCalled = true;
            Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnabledCalled) return;
            mb.m_EnabledCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void HierarchyActiveChanged(Transform t, bool active)
        {
            GameObject go = t.gameObject;
            if (active && !go.activeInHierarchy || !active && go.m_Active && go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (active) Awake(mb);
                else
                {
                    if (mb.enabled) Disable(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                if (child.gameObject.m_Active) HierarchyActiveChanged(child, active);
            }
        }

        internal static void QueueDestroy(Object obj, float t) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, active);
                go.transform.SetParentRaw(null);
                RemoveRoot(go.transform);
                go.m_Destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // to destroy a Transform component and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                if (active && mb.enabled) Disable(mb);
                mb.StopAllCoroutines();
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        /// <summary>Calls the named message on the behaviour, if its class has it, as Unity does.</summary>
        internal static object Send(MonoBehaviour mb, string method, params object[] args)
        {
            Type type = mb.GetType();
            string key = type.FullName + "." + method + "/" + args.Length;
            MethodInfo m;
            if (!s_Methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                }
                s_Methods[key] = m;
            }
            if (m == null) return null;
            object result = null;
            Guard(() => { result = m.Invoke(mb, args); });
            return result;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
                Debug.LogException(e);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal bool m_Done;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private float m_WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        private bool Waiting()
        {
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.time < m_WaitUntil;
                case Coroutine c: return !c.m_Done;
                case AsyncOperation a: return !a.isDone;
                default: return false;
            }
        }

        internal void Step()
        {
            if (m_Wait != null && Waiting()) return;
            m_Wait = null;
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                if (!top.MoveNext())
                {
                    m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = current;
                if (current is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
            m_Done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// <summary>Finishes on the frame after it was made; its work is done when it is made.</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unlike Unity's AsyncOperation, this one has no progress, priority, allowSceneActivation
        /// or completed event.
        /// </summary>
        private readonly int m_DoneFrame = EngineHost.FrameCount + 1;
        public bool isDone { get { return EngineHost.FrameCount >= m_DoneFrame; } }
    }
}
