// Stand-in for the Unity engine: MonoBehaviour (messages found by reflection, Invoke, coroutines) and the frame loop that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, isOn, started;

        internal void Wake()
        {
            if (!awoken) { awoken = true; EngineLoop.behaviours.Add(this); Call("Awake"); }
            if (enabled && !isOn && !destroyed && go.activeInHierarchy) { isOn = true; Call("OnEnable"); }
        }
        internal void Sleep()
        {
            if (isOn) { isOn = false; Call("OnDisable"); }
            StopAllCoroutines();
        }
        internal void EnabledChanged()
        {
            if (!awoken || destroyed || !go.activeInHierarchy) return;
            if (enabled && !isOn) { isOn = true; Call("OnEnable"); }
            else if (!enabled && isOn) { isOn = false; Call("OnDisable"); }
        }
        internal void Finish()
        {
            if (destroyed) return;
            if (isOn) { isOn = false; Call("OnDisable"); }
            if (awoken) Call("OnDestroy");
            StopAllCoroutines(); CancelInvoke();
            EngineLoop.behaviours.Remove(this);
            destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls a message method the way the engine does: found by name, exceptions logged, an IEnumerator result started as a coroutine.
        internal void Call(string name, object arg = null)
        {
            var m = Find(GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            try
            {
                var r = m.Invoke(this, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator e && !destroyed) StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        /// <summary>
        /// A method name that is not found does nothing in this stub (Call returns), unlike Unity,
        /// which logs that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.Pending { owner = this, name = methodName, due = Time.time + time });
        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(p => p.owner == (object)this);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, root = routine };
            c.stack.Push(routine);
            EngineLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in EngineLoop.coroutines) if (c.owner == (object)this && c.root == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { foreach (var c in EngineLoop.coroutines) if (c.owner == (object)this) c.done = true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;

        // Anything but WaitForEndOfFrame resumes in a later frame than the one it was yielded in.
        internal bool Ready(bool endOfFrame) => wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && Time.frameCount > frame && wait switch
        {
            WaitForSeconds => Time.time >= resumeAt,
            WWW w => w.isDone,
            Coroutine c => c.done,
            _ => true,
        };

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested first.
        internal void Advance()
        {
            while (!done && stack.Count > 0)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var cur = e.Current;
                if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                wait = cur; frame = Time.frameCount;
                if (cur is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    // The host's and tests' handle on the engine: runs frames, pauses and quits the application, resets the world.
    public static class EngineLoop
    {
        internal class Pending { public Object owner; public string name; public float due; }
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static float fixedAccumulator;
        internal static int? sceneToLoad;

        public static bool QuitRequested { get; private set; }

        // One frame: FixedUpdate as often as fixedDeltaTime is due, Start for new behaviours, Update, due Invokes,
        // coroutines, LateUpdate, end-of-frame coroutines, then the Destroy calls of the frame and a requested scene load.
        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            // What came to life since the last frame starts before its first FixedUpdate, as in Unity.
            StartPending();
            fixedAccumulator += Time.deltaTime;
            // Fixed steps are not capped here, unlike Unity, which limits the time fed to them in
            // one frame by Time.maximumDeltaTime; one long deltaTime runs every FixedUpdate owed.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                Broadcast("FixedUpdate", true);
                Time.inFixed = false;
            }
            StartPending();
            Broadcast("Update", true);
            foreach (var p in invokes.Where(p => p.due <= Time.time).OrderBy(p => p.due).ToArray())
            {
                invokes.Remove(p);
                if (p.owner) ((MonoBehaviour)p.owner).Call(p.name);
            }
            RunCoroutines(false);
            // What came to life during Update or a coroutine starts before LateUpdate, as in Unity.
            StartPending();
            Broadcast("LateUpdate", true);
            RunCoroutines(true);
            foreach (var o in destroyQueue.ToArray()) { destroyQueue.Remove(o); if (o) o.DestroyNow(); }
            if (sceneToLoad is int scene) { sceneToLoad = null; SceneManagement.SceneManager.Load(scene); }
        }

        static void StartPending()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; b.Call("Start"); }
        }

        public static void Run(int frames, float deltaTime = 1f / 30f) { for (int i = 0; i < frames && !QuitRequested; i++) Step(deltaTime); }

        public static void Pause(bool paused) => Broadcast("OnApplicationPause", false, paused);

        // Application.Quit lands here: OnApplicationQuit is sent and QuitRequested tells the host to stop.
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Broadcast("OnApplicationQuit", false);
        }

        // Forgets every object, pending call, coroutine and the clock (for tests).
        public static void Reset()
        {
            GameObject.live.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            fixedAccumulator = 0; QuitRequested = false; sceneToLoad = null;
            Time.Reset(); PlayerPrefs.data = null; Application.persistent = null;
        }

        static void Broadcast(string message, bool onlyStarted, object arg = null)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.isActiveAndEnabled && (!onlyStarted || b.started)) b.Call(message, arg);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !c.owner) { c.done = true; continue; }
                if (c.Ready(endOfFrame)) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
