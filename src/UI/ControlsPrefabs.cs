/*
 * Scene singleton holding the UI prefabs that other code instantiates, such as the message box
 * used by AtomicMessagebox.ShowMessage and the in-game, world map and settings menus.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.LanguageSelection;
using Assets.BelnoFen.Scripts.UI.Options;

namespace Assets.BelnoFen.Scripts.UI
{
    public class ControlsPrefabs : SceneSingleton<ControlsPrefabs>
    {
        public AtomicMessagebox FeaturesboxPrefab;

        public InGameMenu InGameMenuPrefab;

        public InputSettingsMenu InputSettingsMenu;

        public LanguageSelectionMenu LanguageSelectionMenuPrefab;

        public AtomicMessagebox MessageboxPrefab;

        public WorldMapMenu WorldMapMenu;

        public InputKeybinderDialog InputKeybinderDialog;
    }
}
