/*
 * Pause menu for a level. ShowMenu pauses the game and spawns the right menu prefab for the
 * current scene. An instance handles the Start key, Escape, an options sub-menu and a confirmed
 * return to the world map. While options are open, Visual is hidden and the options menu is
 * parented under the first child transform, which Start caches.
 */
namespace Assets.BelnoFen.Scripts.UI
{
    using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
    using Assets.BelnoFen.Scripts.DataObjects;
    using Assets.BelnoFen.Scripts.Enums;
    using Assets.BelnoFen.Scripts.Helpers;
    using Assets.BelnoFen.Scripts.UI.Controls;
    using Assets.BelnoFen.Scripts.UI.WorldMap;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class InGameMenu : BaseInGameMenu
    {
        public OptionsMenu OptionsMenuPrefab;

        public GameObject Visual;

        private OptionsMenu optionsMenuInstance;

        private Transform panel;

        public static BaseInGameMenu ShowMenu()
        {
            PauseManager.PauseGame();

            // The world map gets its own menu prefab, level scenes get this one, and any other
            // scene gets null.
            if (Application.loadedLevelName == "Map")
            {
                return Instantiate(SceneSingleton<ControlsPrefabs>.Instance.WorldMapMenu);
            }

            if (Global.IsGameLevelScene)
            {
                return Instantiate(SceneSingleton<ControlsPrefabs>.Instance.InGameMenuPrefab);
            }

            // cannot show in-game menu in menu
            return null;
        }

        public override void OnMenuKey()
        {
            this.CloseMenu();
        }

        public void OnOpenOptions()
        {
            this.Visual.SetActive(false);

            this.optionsMenuInstance = Instantiate(this.OptionsMenuPrefab);
            this.optionsMenuInstance.HideLanguageSelector();
            // Assigning transform.parent keeps the world scale, so the local scale is reset to one
            // to fit the panel.
            this.optionsMenuInstance.transform.parent = this.panel;
            this.optionsMenuInstance.transform.localScale = Vector3.one;

            var optionsMenuInstanceSliders = this.optionsMenuInstance.GetComponentsInChildren<Slider>();
            // First and Last throw if the options menu has no slider or no button; the last button
            // is taken as its close button.
            EventSystem.current.SetSelectedGameObject(optionsMenuInstanceSliders.First().gameObject);

            var optionsMenuInstanceCloseButton = this.optionsMenuInstance.GetComponentsInChildren<Button>().Last();
            optionsMenuInstanceCloseButton.onClick.AddListener(this.CloseOptionsMenu);
        }

        public void OnReturnToWorldMap()
        {
            AtomicMessagebox messageBox = AtomicMessagebox.ShowMessage(
                Localizer.Get(UILocalizationKeys.InGameMenu_ReturnToMap_MessageBox),
                this.ReturnToWorldMap,
                () =>
                {
                },
                Localizer.Get(UILocalizationKeys.Button_Yes),
                Localizer.Get(UILocalizationKeys.Button_No));

            messageBox.DisableScrolling();
        }

        protected override Selectable GetDefaultSelectionControl()
        {
            // The last button in the hierarchy is the default focus, and it is selected again when
            // options close.
            return GetComponentsInChildren<Button>().Last();
        }

        protected override void OnEscape()
        {
            // Escape closes the options sub-menu first, and then the whole menu is closed in the
            // same call.
            if (this.optionsMenuInstance != null)
            {
                this.CloseOptionsMenu();
            }

            this.CloseMenu();
        }

        private void CloseOptionsMenu()
        {
            Destroy(this.optionsMenuInstance.gameObject);
            this.Visual.SetActive(true);
            EventSystem.current.SetSelectedGameObject(this.GetDefaultSelectionControl().gameObject);
        }

        private void ReturnToWorldMap()
        {
            // The level is marked unfinished and saved before the collected camp items are dropped
            // and the map scene is loaded.
            SaveGameDataContainer.LevelIsFinished = false;
            SaveGameUtility.Save();
            GameSessionModel.ClearCampItems();
            Application.LoadLevel("Map");
            this.CloseMenu();
        }

        private void Start()
        {
            this.panel = this.transform.GetChild(0);
        }
    }
}
