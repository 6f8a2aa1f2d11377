// Stand-in for the Unity engine: the host that drives frames. Not Unity API and not the real thing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>What the Unity player does around the scripts: frames, input, scene loads, and records of what the game did.</summary>
    public static partial class UnityHost
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<string> levels = new List<string>();
        static string pendingLevel;
        internal static bool inFrame;

        internal static double time;
        internal static double unscaledTime;
        internal static float deltaTime;
        internal static float unscaledDeltaTime;
        internal static float timeScale = 1f;
        internal static float fixedDeltaTime = 0.02f;
        internal static int frameCount;
        internal static bool inFixedUpdate;
        static double fixedAccumulator;

        internal static string loadedLevelName = "";
        internal static int loadedLevel;

        public static string StreamingAssetsPath { get; set; } = DefaultPath("StreamingAssets");

        public static string PersistentDataPath { get; set; } = DefaultPath("PersistentData");

        public static bool IsEditor { get; set; }

        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Every AudioSource.Play and PlayOneShot, in order.</summary>
        public static List<PlayedSound> PlayedSounds { get; } = new List<PlayedSound>();

        /// <summary>Every Application.OpenURL, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Debug.Log/LogWarning/LogError text, prefixed "Log: ", "Warning: " or "Error: ".</summary>
        public static List<string> Logs { get; } = new List<string>();

        /// <summary>Exceptions thrown by messages, coroutines and Invoke; each is logged as an error too and the loop goes on.</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>Destroys the whole world and puts time, input, records and settings back to their defaults.</summary>
        public static void Reset()
        {
            foreach (var go in scene.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            foreach (var go in prefabs.Concat(scene.ToList()))
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            scene.Clear();
            prefabs.Clear();
            resources.Clear();
            levels.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingLevel = null;
            inFrame = false;
            time = unscaledTime = fixedAccumulator = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            loadedLevelName = "";
            loadedLevel = 0;
            Input.Clear();
            Screen.SetDefaults();
            Cursor.visible = true;
            QualitySettings.vSyncCount = 1;
            Application.targetFrameRate = -1;
            GUI.color = Color.white;
            GUI.depth = 0;
            StreamingAssetsPath = DefaultPath("StreamingAssets");
            PersistentDataPath = DefaultPath("PersistentData");
            IsEditor = false;
            SystemLanguage = SystemLanguage.English;
            PlayedSounds.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            Logs.Clear();
            Exceptions.Clear();
        }

        /// <summary>One frame: Starts, FixedUpdates, Update, coroutines, Invokes, LateUpdate, OnGUI, end of frame, destroys, level load.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            inFrame = true;
            try
            {
                frameCount++;
                unscaledDeltaTime = deltaTime;
                unscaledTime += deltaTime;
                UnityHost.deltaTime = deltaTime * timeScale;
                time += UnityHost.deltaTime;
                Input.NextFrame();
                RunStarts();
                fixedAccumulator += UnityHost.deltaTime;
                while (fixedDeltaTime > 0f && fixedAccumulator >= fixedDeltaTime - 1e-6)
                {
                    fixedAccumulator -= fixedDeltaTime;
                    inFixedUpdate = true;
                    Broadcast("FixedUpdate");
                    inFixedUpdate = false;
                }
                RunStarts();
                Broadcast("Update");
                RunCoroutines(false);
                RunInvokes();
                Broadcast("LateUpdate");
                Broadcast("OnGUI");
                RunCoroutines(true);
                RunDestroys();
            }
            finally
            {
                inFrame = false;
                inFixedUpdate = false;
            }
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(deltaTime);
            }
        }

        /// <summary>Frames of 1/60 s until that much unscaled time has passed.</summary>
        public static void Seconds(float seconds)
        {
            double end = unscaledTime + seconds;
            while (unscaledTime < end - 1e-6)
            {
                Frame();
            }
        }

        public static void Press(KeyCode key) => Input.Queue(key, true);

        public static void Release(KeyCode key) => Input.Queue(key, false);

        public static void PressMouse(int button) => Input.Queue(KeyCode.Mouse0 + button, true);

        public static void ReleaseMouse(int button) => Input.Queue(KeyCode.Mouse0 + button, false);

        /// <summary>An asset object: outside the scene, gets no messages until Instantiate makes a live clone of it.</summary>
        public static GameObject NewPrefab(string name)
        {
            var prefab = new GameObject(name, true, false);
            prefabs.Add(prefab);
            return prefab;
        }

        /// <summary>Registers what Resources.Load(path) and Resources.LoadAll(folder) return.</summary>
        public static void AddResource(string path, Object asset) =>
            resources.Add(new KeyValuePair<string, Object>(path.Trim('/'), asset));

        /// <summary>Sends a message to every component of every active object in the scene.</summary>
        public static void SendToAll(string message, object argument = null)
        {
            foreach (var go in scene.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    go.SendMessage(message, argument);
                }
            }
        }

        /// <summary>a gets a Collision2D naming b with contact normal <paramref name="normal"/>, b one naming a with the opposite normal.</summary>
        public static void Collide(GameObject a, GameObject b, Vector2 normal, string message = "OnCollisionEnter2D")
        {
            var toA = new Collision2D(a, b, normal);
            var toB = new Collision2D(b, a, -normal);
            a.SendMessage(message, toA);
            b.SendMessage(message, toB);
        }

        /// <summary>a gets b's Collider2D and b gets a's.</summary>
        public static void Trigger(GameObject a, GameObject b, string message = "OnTriggerEnter2D")
        {
            a.SendMessage(message, b.GetComponent<Collider2D>());
            b.SendMessage(message, a.GetComponent<Collider2D>());
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame)
            {
                pendingLevel = name;
                return;
            }
            if (!levels.Contains(name))
            {
                levels.Add(name);
            }
            loadedLevelName = name;
            loadedLevel = levels.IndexOf(name) + 1;
            foreach (var go in scene.Where(g => g.transform.parent == null && !g.keepOnLoad
                && (g.hideFlags & HideFlags.DontSave) != HideFlags.DontSave).ToList())
            {
                DestroyNow(go);
            }
            SendToAll("OnLevelWasLoaded", loadedLevel);
        }

        static string DefaultPath(string folder) => Path.Combine(AppContext.BaseDirectory, folder);
    }

    /// <summary>One AudioSource.Play or PlayOneShot, as the stand-in recorded it.</summary>
    public sealed class PlayedSound
    {
        internal PlayedSound(AudioSource source, AudioClip clip, float volume, bool loop, bool oneShot)
        {
            Source = source;
            Clip = clip;
            Volume = volume;
            Loop = loop;
            OneShot = oneShot;
        }

        public AudioSource Source { get; }

        public AudioClip Clip { get; }

        public float Volume { get; }

        public bool Loop { get; }

        public bool OneShot { get; }
    }
}
