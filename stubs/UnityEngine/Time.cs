// Stand-in for the Unity engine's UnityEngine.Time, not the real thing: the time of UnityHost's frames.
namespace UnityEngine
{
    public sealed class Time
    {
        /// <summary>Scaled time since the start, at the beginning of this frame.</summary>
        public static float time => (float)UnityHost.time;

        /// <summary>Scaled length of this frame; fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime => UnityHost.inFixedUpdate ? UnityHost.fixedDeltaTime : UnityHost.deltaTime;

        public static float fixedDeltaTime
        {
            get => UnityHost.fixedDeltaTime;
            set => UnityHost.fixedDeltaTime = value;
        }

        /// <summary>0 freezes scaled time, and with it WaitForSeconds, Invoke and FixedUpdate.</summary>
        public static float timeScale
        {
            get => UnityHost.timeScale;
            set => UnityHost.timeScale = value;
        }

        public static float unscaledDeltaTime => UnityHost.unscaledDeltaTime;

        public static float unscaledTime => (float)UnityHost.unscaledTime;

        /// <summary>Runs on whatever timeScale is; the stand-in's frames are its clock.</summary>
        public static float realtimeSinceStartup => (float)UnityHost.unscaledTime;
    }
}
