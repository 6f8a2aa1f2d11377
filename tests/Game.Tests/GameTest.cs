using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using Xunit;

// The game keeps process-wide static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: an empty world, a fresh data folder for settings and saves, the core
    /// package the build put beside the tests, and the game's static state as a new process has it.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataFolder =
            Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            UnityHost.Reset();
            UnityHost.PersistentDataPath = Path.Combine(this.DataFolder, "Persistent");
            SetStatic(typeof(GameInitialization), "isInitialized", false);
            SetStatic(typeof(AudioSystem), "instance", null);
            ((Queue<Action>)GetStatic(typeof(ClientThreadHelperStatic), "MainThreadActions")).Clear();
            GameInitialization.IsRequiresLanguageSelection = false;
            Global.Config = null;
            Global.VirtualFileSystemProvider = null;
            SaveGameDataContainer.Reset();
            GameSessionModel.ClearCampItems();
            GameSessionModel.CurrentSceneId = null;
            GameSessionModel.GameSlotId = 0;
            GameSessionModel.PlayerModel = null;
            GameSessionModel.MountModel = null;
        }

        protected string SettingsFile
        {
            get { return Path.Combine(UnityHost.PersistentDataPath, "Settings.xml"); }
        }

        /// <summary>
        /// Starts the game as Unity does: the scene object carrying Main, whose Awake runs
        /// GameInitialization.InitGame; then one frame.
        /// </summary>
        protected Main StartGame()
        {
            var main = new GameObject("Main").AddComponent<Main>();
            UnityHost.Frame();
            return main;
        }

        public void Dispose()
        {
            if (Global.VirtualFileSystemProvider != null)
            {
                Global.VirtualFileSystemProvider.Dispose();
            }

            UnityHost.Reset();
            try
            {
                Directory.Delete(this.DataFolder, true);
            }
            catch (DirectoryNotFoundException)
            {
            }
        }

        protected static object GetStatic(Type type, string name)
        {
            return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        protected static void SetStatic(Type type, string name, object value)
        {
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }
    }
}
