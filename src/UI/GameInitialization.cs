/*
 * Runs one-time game startup and guards against repeat calls with a static flag. Order matters:
 * frame timing and culture are set first, then the data paths, the system language and the
 * main-thread record. Hidden helper objects are created before the settings file is loaded, and
 * defaults are then applied and saved. Last, the core mod is loaded and the global helper objects
 * are spawned. IsRequiresLanguageSelection is raised when no language was saved, so the menu can
 * ask for one.
 */
namespace Assets.BelnoFen.Scripts.UI
{
    using Assets.BelnoFen.GameEngine.Common;
    using Assets.BelnoFen.GameEngine.Common.Config;
    using Assets.BelnoFen.GameEngine.Common.Helpers;
    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
    using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
    using Assets.BelnoFen.GameEngine.Common.Unity.Utilities;
    using Assets.BelnoFen.Scripts.Audio;
    using Assets.BelnoFen.Scripts.DataObjects;
    using Assets.BelnoFen.Scripts.Extensions;
    using Assets.BelnoFen.Scripts.Helpers;
    using Assets.BelnoFen.Scripts.Input;
    using Assets.BelnoFen.Scripts.Models;
    using Assets.BelnoFen.Scripts.Utilities;
    using System.Globalization;
    using System.Threading;
    using UnityEngine;
    using MiscSetting = Assets.BelnoFen.Scripts.Enums.Config.MiscSetting;

    public static class GameInitialization
    {
        public static bool IsRequiresLanguageSelection { get; set; }

        private const int GameFPS = 60;

        private static bool isInitialized;

        public static void InitGame()
        {
            if (isInitialized)
            {
                return;
            }

            // Set before any other work so later calls return at once; nothing here resets it.
            isInitialized = true;

            Global.IsFocused = true;

            QualitySettings.vSyncCount = 1;
            Application.targetFrameRate = GameFPS;

            // Physics runs at twice the frame rate: 1 / (60 * 2) = 1/120, about 0.0083 seconds per
            // fixed step.
            Time.fixedDeltaTime = (float)(1d / (GameFPS * 2));

            Thread mainThread = Thread.CurrentThread;
            // The invariant culture, set for both the thread culture and the UI culture, keeps
            // number and date formatting independent of the player's locale.
            mainThread.CurrentCulture = mainThread.CurrentUICulture = CultureInfo.InvariantCulture;

            Global.ForceNoXmlValidation = false;

            Global.DataPathStaticAbsolute = PathsHelperUnity.GetStaticDataPathForCurrentPlatform();

            // In the editor the dynamic data folder is the same as the static one; builds use a
            // separately generated path.
            if (Application.isEditor)
            {
                Global.DataPathDynamicAbsolute = Global.DataPathStaticAbsolute;
            }
            else
            {
                Global.DataPathDynamicAbsolute = PathHelper.GeneratePathToDynamicData();
            }

            SystemLanguageUtility.SetupSystemLanguage();

            ThreadValidation.SetMainThread(mainThread);

            // fake game object for client helpers
            // (the purpose of using such helper - prevent the access from non-main thread to the Unity API functions
            var gameObject = new GameObject("ClientThreadHelperStatic")
                .AddComponent<ClientThreadHelperStatic>().gameObject;
            // HideAndDontSave hides the helper from the hierarchy and keeps it from being saved or
            // destroyed on scene loads.
            gameObject.hideFlags = HideFlags.HideAndDontSave;

            gameObject = new GameObject("ClientThreadHelper").AddComponent<ClientThreadHelper>().gameObject;
            gameObject.hideFlags = HideFlags.HideAndDontSave;

            // load config
            Config config = new ConfigDinocide("Settings.xml");
            Global.Config = config;

            // Treated as a first launch when the settings cannot be loaded or hold no language;
            // the system language then serves as the default until the player chooses.
            bool isFirstLoad = !config.LoadSettings()
                               || string.IsNullOrEmpty(config.GetSetting(MiscSetting.Language));

            if (isFirstLoad)
            {
                config.SetSetting(MiscSetting.Language, Global.SystemLanguage);
                IsRequiresLanguageSelection = true;
                Global.Logger.Write(
                    "The game requires selecting language - language menu should be shown",
                    LogSeverity.Info);
            }

            AudioSystem.Instance.LoadSettings();
            Global.Logger.MinSeverityToLog = config.GetEnum<LogSeverity>(MiscSetting.MinLogSeverity);
            // Saving here writes the default language and the other loaded values back to the
            // file.
            config.SaveSettings();

            VideoSettingsManager.RefreshResolution();

            bool isSuccess;
            VirtualFileSystemHelper.LoadOnlyCoreMod(out isSuccess);

            // create owner for simple coroutine manager
            CreateGlobalSingletone<CoroutineManager>();
            CreateGlobalSingletone<GameInputUpdater>();
            CreateGlobalSingletone<DinocideMusicManager>();
        }

        private static void CreateGlobalSingletone<TSingletone>()
            where TSingletone : Component
        {
            var singletone = new GameObject(typeof(TSingletone).Name).AddComponent<TSingletone>();
            singletone.gameObject.hideFlags = HideFlags.HideAndDontSave;
        }
    }
}
