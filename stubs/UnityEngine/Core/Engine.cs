// Stand-in for the engine's player loop (the engine can't be installed here). The start program and
// the tests drive it: Engine.Step(frames) and Engine.Run(seconds) run frames of 1/30 s; messages are
// found by name (private ones too) and an exception in one is logged while the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> s_objects = new List<GameObject>();

        private static readonly HashSet<GameObject> s_registered = new HashSet<GameObject>();

        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();

        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();

        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        private static readonly List<string> s_log = new List<string>();

        internal static string s_pendingLevel;

        internal static AsyncOperation s_pendingAsync;

        // Called with the level's name after a level load emptied the scene: the start program and the
        // tests build there the objects that the level's scripts look up.
        public static event Action<string> LevelLoaded;

        // Every line the game logged (Debug.Log, warnings, errors and exceptions), oldest first.
        public static List<string> Log
        {
            get { return s_log; }
        }

        public static int FrameCount { get; private set; }

        private sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        // ---- Scene registry ----

        internal static void Register(GameObject go)
        {
            if (go.m_isAsset || !s_registered.Add(go))
            {
                return;
            }
            s_objects.Add(go);
            foreach (Transform c in go.transform.m_children)
            {
                Register(c.gameObject);
            }
        }

        internal static bool IsRegistered(GameObject go)
        {
            return s_registered.Contains(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            s_objects.RemoveAll(g => g.m_destroyed);
            return new List<GameObject>(s_objects);
        }

        // ---- Lifecycle ----

        internal static void Activate(Component c)
        {
            GameObject go = c.m_gameObject;
            if (!c.IsAlive || !go.activeInHierarchy || !go.InScene)
            {
                return;
            }
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                CallMessage(c, "Awake", null, false);
            }
            if (c.IsAlive && IsEnabled(c) && !c.m_enableCalled && go.activeInHierarchy)
            {
                c.m_enableCalled = true;
                CallMessage(c, "OnEnable", null, false);
            }
        }

        internal static void Deactivate(Component c, bool gameObjectInactive)
        {
            if (c.m_enableCalled)
            {
                c.m_enableCalled = false;
                CallMessage(c, "OnDisable", null, false);
            }
            if (gameObjectInactive && c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
            }
        }

        private static bool IsEnabled(Component c)
        {
            return !(c is Behaviour b) || b.m_enabled;
        }

        private static bool IsRunning(Component c)
        {
            return c.IsAlive && c.m_enableCalled && IsEnabled(c) && c.m_gameObject.activeInHierarchy;
        }

        // ---- Messages ----

        private static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            lock (s_methods)
            {
                if (s_methods.TryGetValue(key, out MethodInfo found))
                {
                    return found;
                }
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                    if (found != null)
                    {
                        break;
                    }
                }
                s_methods[key] = found;
                return found;
            }
        }

        // Calls a message by name; with an argument, a method of one parameter is preferred and one of
        // none is taken too (as SendMessage does). Returns whether a receiver was found.
        internal static bool CallMessage(Component c, string name, object arg, bool withArg)
        {
            MethodInfo m = null;
            object[] args = null;
            if (withArg)
            {
                m = FindMethod(c.GetType(), name, 1);
                if (m != null)
                {
                    args = new[] { arg };
                }
            }
            if (m == null)
            {
                m = FindMethod(c.GetType(), name, 0);
            }
            if (m == null)
            {
                return false;
            }
            Invoke(c, m, args);
            return true;
        }

        private static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Sends a message with arguments to every running component that has it (OnApplicationFocus...).
        public static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!IsRunning(c))
                    {
                        continue;
                    }
                    MethodInfo m = FindMethod(c.GetType(), message, args.Length);
                    if (m != null)
                    {
                        Invoke(c, m, args);
                    }
                }
            }
        }

        // ---- The frame loop ----

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Run(float seconds)
        {
            Step(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 1e-4f)));
        }

        private static void Frame()
        {
            FrameCount++;
            // Each frame adds exactly 1/30 s, whatever real time passed; in Unity the frame time
            // follows the real frame.
            Time.Advance(FrameTime);
            RunStarts();
            // FixedUpdate runs exactly once a frame here; Unity runs it on its own fixed step,
            // zero or more times per frame.
            RunMessage("FixedUpdate");
            RunMessage("Update");
            RunInvokes();
            RunCoroutines();
            RunMessage("LateUpdate");
            EndOfFrame();
        }

        // Start for every running component that hasn't had it.
        internal static void RunStarts()
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_started && IsRunning(c))
                    {
                        c.m_started = true;
                        CallMessage(c, "Start", null, false);
                    }
                }
            }
        }

        private static void RunMessage(string message)
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c.m_started && IsRunning(c))
                    {
                        CallMessage(c, message, null, false);
                    }
                }
            }
        }

        private static void EndOfFrame()
        {
            float now = Time.time;
            List<KeyValuePair<Object, float>> due = s_destroyQueue.FindAll(p => p.Value <= now + 1e-5f);
            s_destroyQueue.RemoveAll(p => p.Value <= now + 1e-5f);
            foreach (KeyValuePair<Object, float> pair in due)
            {
                DestroyNow(pair.Key);
            }
            if (s_pendingAsync != null)
            {
                s_pendingAsync.Tick();
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadLevelNow(level);
            }
            PlayerPrefs.Flush();
        }

        // ---- Levels ----

        internal static void LoadLevelNow(string level)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad && !go.m_destroyed)
                {
                    DestroyNow(go);
                }
            }
            s_coroutines.RemoveAll(c => c.m_owner.m_destroyed);
            Application.s_loadedLevelName = level;
            if (LevelLoaded != null)
            {
                // No scene file is read: the new level holds only the objects that survived and
                // what LevelLoaded handlers build.
                LevelLoaded(level);
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Mathf.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    // Ignored without a word; Unity also refuses to destroy a Transform but logs
                    // an error.
                    return;
                }
                DestroyComponent(c);
                c.m_gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_enableCalled)
            {
                c.m_enableCalled = false;
                CallMessage(c, "OnDisable", null, false);
            }
            if (c.m_awoken)
            {
                CallMessage(c, "OnDestroy", null, false);
            }
            c.m_destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            Transform t = go.transform;
            if (t.m_parent != null)
            {
                t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                DestroyComponent(c);
            }
            go.m_destroyed = true;
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            if (s_registered.Remove(go))
            {
                s_objects.Remove(go);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + Mathf.Max(0f, time), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            s_invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return s_invokes.Exists(e => e.target == (object)target && (method == null || e.method == method));
        }

        private static void RunInvokes()
        {
            float now = Time.time + 1e-5f;
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e) || e.time > now)
                {
                    continue;
                }
                if (e.target.m_destroyed)
                {
                    s_invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    s_invokes.Remove(e);
                }
                if (!e.target.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                MethodInfo m = FindMethod(e.target.GetType(), e.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Invoke(e.target, m, null);
            }
        }

        // ---- Coroutines ----

        internal static IEnumerator CallCoroutineMethod(MonoBehaviour target, string method, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), method, arg == null ? 0 : 1) ?? FindMethod(target.GetType(), method, 1);
            if (m == null)
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            return Invoke(target, m, args) as IEnumerator;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { m_owner = owner, m_methodName = methodName };
            if (!owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.m_done = true;
                return co;
            }
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_owner == (object)owner && match(co))
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || !s_coroutines.Contains(co))
                {
                    continue;
                }
                if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy)
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                    continue;
                }
                if (co.Waiting())
                {
                    continue;
                }
                Advance(co);
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private static void Advance(Coroutine co)
        {
            while (!co.m_done && co.m_stack.Count > 0)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    co.m_stack.Clear();
                }
                if (!moved)
                {
                    if (co.m_stack.Count > 0)
                    {
                        co.m_stack.Pop();
                    }
                    continue;
                }
                object y = top.Current;
                co.m_wait = y;
                co.m_waitFrame = FrameCount;
                co.m_waitUntil = y is WaitForSeconds w ? Time.time + w.m_seconds : 0f;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.m_wait = null;
                    co.m_stack.Push(nested);
                    continue;
                }
                return;
            }
            co.m_done = true;
            s_coroutines.Remove(co);
        }

        // ---- Reset ----

        // Empties the scene (DontDestroyOnLoad objects too, and those an OnDestroy makes on the way),
        // the timers and the time: a fresh start.
        public static void Reset()
        {
            for (int pass = 0; pass < 3; pass++)
            {
                foreach (GameObject go in SceneObjects())
                {
                    if (go.transform.m_parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            s_objects.Clear();
            s_registered.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_pendingLevel = null;
            s_pendingAsync = null;
            s_log.Clear();
            Input.s_pressed.Clear();
            Debug.s_errorLogged = null;
            FrameCount = 0;
            Time.ResetClock();
            Application.s_loadedLevelName = "";
        }

        internal static void AddLog(string line)
        {
            if (s_log.Count >= 20000)
            {
                s_log.RemoveRange(0, 10000);
            }
            s_log.Add(line);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;

        internal string m_methodName;

        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();

        internal bool m_done;

        internal object m_wait;

        internal int m_waitFrame;

        internal float m_waitUntil;

        internal bool Waiting()
        {
            object y = m_wait;
            if (y is WaitForSeconds)
            {
                return Time.time + 1e-5f < m_waitUntil;
            }
            if (y is Coroutine other)
            {
                return !other.m_done;
            }
            if (y is AsyncOperation op)
            {
                return !op.isDone;
            }
            if (y is CustomYieldInstruction cy)
            {
                return cy.keepWaiting;
            }
            return Engine.FrameCount <= m_waitFrame;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    // A level load in progress: progress climbs to 0.9 over the frames, then the level loads at the end
    // of a frame (when activation is allowed) and it is done.
    public class AsyncOperation : YieldInstruction
    {
        internal string m_level;

        private float m_progress;

        private bool m_isDone;

        public bool allowSceneActivation = true;

        public float progress
        {
            get { return m_progress; }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        internal static AsyncOperation Done()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_progress = 1f;
            op.m_isDone = true;
            return op;
        }

        internal void Tick()
        {
            if (m_progress < 0.9f)
            {
                // Progress moves 0.1 per end of frame instead of following real loading work.
                m_progress = Mathf.Min(0.9f, m_progress + 0.1f);
                return;
            }
            if (!allowSceneActivation)
            {
                return;
            }
            Engine.s_pendingAsync = null;
            m_progress = 1f;
            m_isDone = true;
            Engine.LoadLevelNow(m_level);
        }
    }
}
