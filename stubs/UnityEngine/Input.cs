// Stand-in for the Unity engine: Input (nothing is ever pressed or touched), scene loading, social sign-in (never signed in).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// Fixed at true here, while Unity reports whether the device actually supports touch.
        /// </summary>
        public static bool touchSupported => true;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static float GetAxis(string axisName) => 0;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
    /// <summary>
    /// Stationary (2) is absent here, while Unity's TouchPhase defines it for a finger that is down
    /// but has not moved.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

    public enum KeyCode
    {
        Return = 13, Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, F9 = 290, F11 = 292, F12 = 293, Menu = 319,
    }
}

namespace UnityEngine.SceneManagement
{
    // LoadScene does what Unity does at the end of the frame: every object goes, then the host's
    // SceneBuilder (if set) builds the scene with that build index.
    public static class SceneManager
    {
        public static Action<int> SceneBuilder { get; set; }
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.sceneToLoad = sceneBuildIndex;
        internal static void Load(int index)
        {
            foreach (var g in GameObject.live.ToArray()) if (g.transform.parent is null) g.DestroyNow();
            SceneBuilder?.Invoke(index);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { ILocalUser localUser { get; } }
    public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        class NoUser : ILocalUser, ISocialPlatform
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
            public ILocalUser localUser => this;
        }
        public static ISocialPlatform Active { get; set; } = new NoUser();
        public static ILocalUser localUser => Active.localUser;
    }
}
