// Stand-in for the Unity engine's Application (levels from a registry the host fills), AsyncOperation,
// Screen and Input (set by the host and tests).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Only stored in this stub, and pending loads finish in queue order; Unity uses priority
        /// to order pending async operations.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        private class PendingLoad
        {
            internal string name;
            internal bool additive;
            internal AsyncOperation operation;
            internal int frames;
        }

        private static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        private static readonly List<PendingLoad> loads = new List<PendingLoad>();

        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; }
        public static int levelCount { get { return levels.Count; } }
        /// <summary>
        /// Fixed false in this stub; Unity gives true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Fixed true in this stub; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isLoadingLevel { get { return loads.Count > 0; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>Host/test API: a level by name; its index is the registration order.</summary>
        public static void RegisterLevel(string name, Action build)
        {
            levels.RemoveAll(l => l.Key == name);
            levels.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void LoadLevel(string name) { Load(name, false); }
        public static void LoadLevel(int index) { Load(NameOf(index), false); }
        public static void LoadLevelAdditive(string name) { Load(name, true); }
        public static void LoadLevelAdditive(int index) { Load(NameOf(index), true); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return LoadAsync(levelName, false); }
        public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync(NameOf(index), false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return LoadAsync(levelName, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return LoadAsync(NameOf(index), true); }

        /// <summary>
        /// Only prints the URL in this stub; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>
        /// Only prints in this stub; Unity closes the running player.
        /// </summary>
        public static void Quit() { Console.WriteLine("Quit"); }

        private static string NameOf(int index) { return index >= 0 && index < levels.Count ? levels[index].Key : "#" + index; }

        // Outside a frame (the host or a test) a load happens at once; inside one, at the end of the frame.
        private static void Load(string name, bool additive)
        {
            if (Engine.inStep) loads.Add(new PendingLoad { name = name, additive = additive, frames = 1 });
            else Perform(name, additive);
        }

        private static AsyncOperation LoadAsync(string name, bool additive)
        {
            AsyncOperation operation = new AsyncOperation();
            loads.Add(new PendingLoad { name = name, additive = additive, operation = operation });
            return operation;
        }

        // Async loads reach 0.5 at the end of the frame they start in and complete a frame later (they
        // hold at 0.9 while allowSceneActivation is false).
        internal static void EndFrame()
        {
            foreach (PendingLoad load in loads.ToArray())
            {
                AsyncOperation op = load.operation;
                if (load.frames++ == 0) { op.progress = op.allowSceneActivation ? 0.5f : 0.9f; continue; }
                if (op != null && !op.allowSceneActivation) { op.progress = 0.9f; continue; }
                loads.Remove(load);
                Perform(load.name, load.additive);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        private static void Perform(string name, bool additive)
        {
            int index = levels.FindIndex(l => l.Key == name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (go.transform.parentValue == null && !go.keepOnLoad) Engine.DestroyNow(go);
                loadedLevelName = name;
                loadedLevel = index;
                Time.levelLoadTime = Time.time;
            }
            Engine.BeginSceneBuild();
            try { levels[index].Value(); }
            finally { Engine.EndSceneBuild(); }
        }

        internal static void Reset()
        {
            levels.Clear();
            loads.Clear();
            loadedLevelName = "";
            loadedLevel = 0;
            targetFrameRate = -1;
            backgroundLoadingPriority = ThreadPriority.BelowNormal;
        }
    }

    public static class Screen
    {
        /// <summary>Settable by the host and tests (default 1136 x 640).</summary>
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        /// <summary>
        /// Fixed at 326 in this stub; Unity reports the device's screen density, or 0 when it is
        /// unknown.
        /// </summary>
        public static float dpi { get { return 326f; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        /// <summary>
        /// fullscreen is ignored in this stub; Unity also switches full-screen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase) : this()
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
            tapCount = 1;
        }

        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Vector3 mouse;
        private static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        private static Touch[] touchList = new Touch[0];
        private static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
        /// <summary>
        /// Keys share the button set in this stub; Unity reads key names separately from the
        /// virtual button names in its input settings.
        /// </summary>
        public static bool GetKey(string name) { return GetButton(name); }
        public static bool GetKeyDown(string name) { return GetButtonDown(name); }
        public static bool GetKeyUp(string name) { return GetButtonUp(name); }
        public static bool anyKey { get { return held.Count > 0 || Array.Exists(mouseHeld, b => b) || touchList.Length > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0 || Array.Exists(mouseDown, b => b); } }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// Same value as GetAxis in this stub; in Unity, GetAxis smooths keyboard and joystick
        /// input and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        // ---- host/test API ----

        public static void SetMousePosition(Vector3 position) { mouse = position; }

        /// <summary>Holds or releases a mouse button; the Down/Up flag lasts until the end of the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (mouseHeld[button] == pressed) return;
            mouseHeld[button] = pressed;
            (pressed ? mouseDown : mouseUp)[button] = true;
        }

        /// <summary>The current touches. After a frame, Began and Moved touches become Stationary, and Ended and Canceled ones go.</summary>
        public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }

        public static void SetButton(string name, bool pressed)
        {
            if (pressed ? !held.Add(name) : !held.Remove(name)) return;
            (pressed ? down : up).Add(name);
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            down.Clear();
            up.Clear();
            List<Touch> next = new List<Touch>();
            foreach (Touch t in touchList)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                Touch s = t;
                s.phase = TouchPhase.Stationary;
                s.deltaPosition = new Vector2(0f, 0f);
                next.Add(s);
            }
            touchList = next.ToArray();
        }

        internal static void Reset()
        {
            EndFrame();
            mouse = new Vector3(0f, 0f, 0f);
            Array.Clear(mouseHeld, 0, 3);
            touchList = new Touch[0];
            held.Clear();
            axes.Clear();
        }
    }
}
