using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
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
            this.ResetProcessState();
        }

        protected string SettingsFile
        {
            get { return Path.Combine(UnityHost.PersistentDataPath, "Settings.xml"); }
        }

        /// <summary>
        /// The world and the game's static state as a new process on the same data folder has them.
        /// </summary>
        protected void ResetProcessState()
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

        protected static T GetField<T>(object target, string name)
        {
            return (T)FieldOf(target, name).GetValue(target);
        }

        protected static void SetField(object target, string name, object value)
        {
            FieldOf(target, name).SetValue(target, value);
        }

        /// <summary>The settings file as key and value pairs.</summary>
        protected Dictionary<string, string> ReadSettings()
        {
            return XDocument.Load(this.SettingsFile).Root.Elements()
                .ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
        }

        protected void WriteSettings(string text)
        {
            Directory.CreateDirectory(UnityHost.PersistentDataPath);
            File.WriteAllText(this.SettingsFile, text);
        }

        /// <summary>
        /// The key held for one frame, released from the next.
        /// </summary>
        protected static void Hold(KeyCode key)
        {
            UnityHost.Press(key);
            UnityHost.Frame();
            UnityHost.Release(key);
        }

        /// <summary>
        /// The key held for one frame, then a frame with it released.
        /// </summary>
        protected static void Tap(KeyCode key)
        {
            Hold(key);
            UnityHost.Frame();
        }

        /// <summary>A new object under the parent (none: at the root), at that place in it.</summary>
        protected static GameObject Child(Transform parent, string name, Vector3 localPosition = default(Vector3))
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            child.transform.localPosition = localPosition;
            return child;
        }

        protected static T Child<T>(Transform parent, string name)
            where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>The singletons every UI scene holds: an EventSystem and a FocusManager.</summary>
        protected static void AddEventSystemAndFocusManager()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("FocusManager").AddComponent<FocusManager>();
        }

        /// <summary>
        /// A UI scene's singletons, once the game has started: EventSystem, FocusManager, text
        /// styles (each style's font size is its id) and ControlsPrefabs with a message box prefab.
        /// </summary>
        protected static ControlsPrefabs BuildUiScene()
        {
            AddEventSystemAndFocusManager();
            var styles = new GameObject("TextStyles");
            styles.SetActive(false);
            var stylesManager = styles.AddComponent<AtomicTextStylesManager>();
            stylesManager.FontStyles = new[] { new AtomicFontStyleSet { Font = new Font() } };
            stylesManager.Styles = Enum.GetValues(typeof(AtomicTextStyleId)).Cast<AtomicTextStyleId>()
                .Select(id => new AtomicTextStyleSet { StyleId = id, FontSize = (int)id }).ToArray();
            styles.SetActive(true);

            var box = UnityHost.NewPrefab("Messagebox").AddComponent<AtomicMessagebox>();
            box.ControlScrollRect = Child<ScrollRect>(box.transform, "Scroll");
            box.TextControl = MakeLabel(box.ControlScrollRect.transform);
            box.ControlScrollRect.content = box.TextControl.rectTransform;
            box.ControlScrollbar = Child<AtomicScrollbar>(box.transform, "Scrollbar").GetComponent<Scrollbar>();
            box.ControlScrollbar.value = 1f;
            box.ControlScrollRect.verticalScrollbar = box.ControlScrollbar;
            box.PositiveButtonControl = MakeButton(box.transform, "Positive");
            box.NegativeButtonControl = MakeButton(box.transform, "Negative", UILocalizationKeys.Button_No);
            var prefabs = new GameObject("ControlsPrefabs").AddComponent<ControlsPrefabs>();
            prefabs.MessageboxPrefab = box;
            return prefabs;
        }

        /// <summary>A button whose label is a localized, focusable AtomicText.</summary>
        protected static Button MakeButton(Transform parent, string name, UILocalizationKeys key = UILocalizationKeys.Button_OK)
        {
            var button = Child<Button>(parent, name);
            MakeLabel(button.transform).gameObject.AddComponent<AtomicLocalizeText>().Key = key;
            return button;
        }

        protected static Text MakeLabel(Transform parent)
        {
            var text = Child<Text>(parent, "Label");
            text.gameObject.AddComponent<AtomicText>();
            return text;
        }

        private static FieldInfo FieldOf(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
