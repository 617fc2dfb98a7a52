// Stand-in for the Unity engine's player loop (the host and tests drive it through Engine), with
// Time and the life cycle messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static int buildDepth;
        internal static bool inStep;

        internal class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float at, repeatRate;
        }

        /// <summary>Empties the world: objects, pending work, levels, resources, input; Time and Screen to their defaults.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear();
            pendingStarts.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            buildDepth = 0;
            inStep = false;
            Time.Reset();
            Screen.width = 1136;
            Screen.height = 640;
            Input.Reset();
            Physics.Reset();
            Application.Reset();
            Resources.assets.Clear();
        }

        /// <summary>Defers Awake/OnEnable of what is built until EndSceneBuild (the builder sets fields in between).</summary>
        public static void BeginSceneBuild() { buildDepth++; }

        public static void EndSceneBuild()
        {
            if (buildDepth > 0) buildDepth--;
            if (buildDepth > 0) return;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        /// <summary>One frame: Starts, FixedUpdate, physics, Update, coroutines, Invokes, LateUpdate, destroys, level loads.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            inStep = true;
            try
            {
                Time.Advance(deltaTime);
                RunStarts();
                // FixedUpdate and the physics step run exactly once per frame with the whole
                // deltaTime. They are skipped when deltaTime is zero, for example at timeScale 0.
                // Unity instead runs FixedUpdate zero or more times per frame in fixedDeltaTime
                // steps. For example, Step(0.05f) gives one FixedUpdate and one 0.05 s simulation
                // here, where Unity would run two or three 0.02 s steps.
                if (Time.deltaTime > 0f)
                {
                    CallAll("FixedUpdate");
                    Physics.Simulate(Time.deltaTime);
                }
                RunStarts();
                CallAll("Update");
                RunCoroutines();
                RunInvokes();
                CallAll("LateUpdate");
                RunDestroys();
                Application.EndFrame();
                RunDestroys();
                Input.EndFrame();
            }
            finally { inStep = false; }
        }

        public static void Advance(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames; i++) Step(1f / 60f);
        }

        // ---- registration and life cycle ----

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
            if (c is Rigidbody rb) bodies.Add(rb);
            if (c is Camera cam) cameras.Add(cam);
        }

        private static void Unregister(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Remove(mb); pendingStarts.Remove(mb); }
            if (c is Collider col) colliders.Remove(col);
            if (c is Rigidbody rb) bodies.Remove(rb);
            if (c is Camera cam) cameras.Remove(cam);
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            mb.awoken = true;
            pendingStarts.Add(mb);
            Call(mb, "Awake", null);
            if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive) return;
            if (wasActive) Deactivate(go);
            else if (buildDepth == 0) Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeSelfValue || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken) AwakeAndEnable(mb);
                else if (mb.enabledValue) Call(mb, "OnEnable", null);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (go.activeInHierarchy) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject go, bool root = true)
        {
            if (!root && !go.activeSelfValue) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                coroutines.RemoveAll(co => co.owner == (object)mb && Finish(co));
                if (mb.awoken && mb.enabledValue) Call(mb, "OnDisable", null);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject, false);
        }

        private static void RunStarts()
        {
            bool ran = true;
            while (ran)
            {
                ran = false;
                foreach (MonoBehaviour mb in pendingStarts.ToArray())
                {
                    if (mb.destroyed) { pendingStarts.Remove(mb); continue; }
                    if (mb.started || !mb.enabledValue || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    pendingStarts.Remove(mb);
                    ran = true;
                    if (Invoke(mb, "Start", null, out object result) && result is IEnumerator routine) StartCoroutine(mb, routine, null);
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, message, null);
        }

        // ---- messages by reflection, most derived type first, private methods included ----

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
            return methods[(type, name)] = found;
        }

        internal static bool Invoke(Object target, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return true;
        }

        internal static bool SendTo(Object target, string name, object arg) { return Invoke(target, name, arg, out _); }

        internal static void Call(MonoBehaviour mb, string name, object arg) { Invoke(mb, name, arg, out _); }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == name || t.FullName == name) return t;
            throw new ArgumentException("Type not found: " + name);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            coroutines.RemoveAll(co => co.owner == (object)owner && match(co) && Finish(co));
        }

        private static bool Finish(Coroutine co)
        {
            co.done = true;
            return true;
        }

        private static void Resume(Coroutine co)
        {
            bool moved;
            try { moved = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); moved = false; }
            if (co.done) return;
            if (!moved)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (Coroutine waiter in co.waiters)
                    if (!waiter.done && waiter.waitingOn == co) { waiter.waitingOn = null; Resume(waiter); }
                return;
            }
            object y = co.routine.Current;
            co.frame = Time.frameCount;
            co.until = -1f;
            co.waitingOn = null;
            co.operation = null;
            if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (y is AsyncOperation op) co.operation = op;
            else if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested, null);
            if (y is Coroutine child && !child.done) { co.waitingOn = child; child.waiters.Add(co); }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.waitingOn != null || co.frame >= Time.frameCount) continue;
                if (co.until >= 0f && Time.time < co.until) continue;
                if (co.operation != null && !co.operation.isDone) continue;
                Resume(co);
            }
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.at) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeatRate >= 0f) i.at += Math.Max(i.repeatRate, 0.0001f);
                else invokes.Remove(i);
                if (!Invoke(i.owner, i.methodName, null, out _))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float at) { destroys.Add(new KeyValuePair<Object, float>(obj, at)); }

        private static void RunDestroys()
        {
            while (true)
            {
                List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= Time.time);
                if (due.Count == 0) return;
                destroys.RemoveAll(d => d.Value <= Time.time);
                foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyHierarchy(go);
                go.transform.AttachTo(null);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    coroutines.RemoveAll(co => co.owner == (object)mb && Finish(co));
                    if (mb.awoken && mb.enabledValue && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Unregister(c);
                invokes.RemoveAll(i => i.owner == (object)c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyHierarchy(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    coroutines.RemoveAll(co => co.owner == (object)mb && Finish(co));
                    invokes.RemoveAll(i => i.owner == (object)mb);
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                Unregister(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }
    }

    public static class Time
    {
        private static float timeScaleValue = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This only moves forward by the simulated dt in Advance, not by the wall clock as in
        /// Unity. So it stands still between steps and always equals unscaledTime after a Reset.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }
        /// <summary>
        /// This is stored and restored by Reset only, since Step never reads it. Changing it has no
        /// effect on FixedUpdate or physics here, unlike Unity.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// This always equals time here, unlike Unity, where fixedTime moves in fixedDeltaTime
        /// steps and can lag behind time within a frame.
        /// </summary>
        public static float fixedTime { get { return time; } }
        /// <summary>
        /// This is not smoothed here, unlike Unity, which averages recent frame times; it is simply
        /// deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        internal static float levelLoadTime;

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime is not capped the way Unity caps it with Time.maximumDeltaTime. So at
            // timeScale 1, Step(1f) gives a deltaTime of 1 and moves time forward a full second in
            // one frame.
            deltaTime = dt * timeScaleValue;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            timeScaleValue = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
