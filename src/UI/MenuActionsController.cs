using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.LanguageSelection;
using Assets.BelnoFen.Scripts.UI.Options;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Input;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI
{
    // Scripting for the main menu action buttons. 
    public class MenuActionsController : MonoBehaviour
    {
        // Index of the options menu in the menu objects
        private const int OptionsMenuIndex = 1;

        public GameObject[] MenuObjects;

        private Color defaultTextColor;

        /// <summary>
        /// Indexes into MenuObjects: 0 main, 1 options, 2 extras, 3 start game.
        /// </summary>
        private int openedMenuIndex;

        // Help to make quitting back to main menu work
        private int previousMenuIndex;

        /// <summary>
        /// The save manager is told to refresh so the slot list shows the deletion.
        /// </summary>
        public void DeleteGame(byte slotId)
        {
            SaveGameUtility.DeleteSave(slotId);
            SceneSingleton<SaveGameManager>.Instance.OnGameSaveUpdate();
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        public void Return()
        {
            // Save settings between scenes
            if (openedMenuIndex == OptionsMenuIndex)
            {
                // Leaving the options menu writes the settings out, so changes persist.
                Global.Config.SaveSettings();
            }

            // previousMenuIndex is only ever set to 0 here, so Return always goes back to the main
            // menu.
            openedMenuIndex = previousMenuIndex;
            ShowMenu();
        }

        public void ShowExtrasMenu()
        {
            openedMenuIndex = 2;
            ShowMenu();
        }

        public void ShowMainMenu()
        {
            ShowMenu();
        }

        public void ShowMenu()
        {
            // CloseAllMenu unpauses, and the pause below runs right after it, so the game ends up
            // paused while any menu is shown.
            CloseAllMenu();
            PauseManager.PauseGame();
            var menu = MenuObjects[openedMenuIndex];

            // CloseAllMenu has just deactivated every menu, so this is never true here.
            if (menu.activeInHierarchy)
            {
                return;
            }

            menu.SetActive(true);
            GameObject defaultSelectionObject;
            if (openedMenuIndex == OptionsMenuIndex)
            {
                var sliders = menu.GetComponentsInChildren<Slider>();
                // Options start on the first slider; this needs at least one slider, since First
                // throws on an empty list.
                defaultSelectionObject = sliders.First().gameObject;

                var returnButton = menu.GetComponentsInChildren<Button>().Last();
                // The listener is removed before it is added, so repeated visits keep just one.
                returnButton.onClick.RemoveListener(Return);
                returnButton.onClick.AddListener(Return);
            }
            else
            {
                var buttons = menu.GetComponentsInChildren<Button>();
                defaultSelectionObject = buttons.First().gameObject;
            }

            // play music
            DinocideMusicManager.Instance.PlayMusicById( MusicId.MainMenu );
            // Set focus on the first selectable object
            EventSystem.current.SetSelectedGameObject(defaultSelectionObject);
        }



        public void ShowOptionsMenu()
        {
            openedMenuIndex = OptionsMenuIndex;
            ShowMenu();
        }

        public void ShowStartGameMenu()
        {
            openedMenuIndex = 3;
            ShowMenu();
        }

        public void ShowStartGameMessageBox(byte slotId)
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine("Please note, you are playing a work in progress version of the game. It does not represent the final level of polish that the finished product will have. Specificallly, most of the assets are temporary including sound effects, etc.");

            var message = stringBuilder.ToString();
            var buttonOkText = Localizer.Get( UILocalizationKeys.Button_OK );
            // OK runs StartGame with the chosen slot once the notice is dismissed.
            var messageBox = AtomicMessagebox.ShowMessage( message, () => StartGame( slotId ), null, buttonOkText, null, true );
            messageBox.TextControl.alignment = TextAnchor.UpperLeft;
            var atomicText = messageBox.TextControl.GetComponent<AtomicText>();
            atomicText.StyleId = AtomicTextStyleId.Credits;
            atomicText.Refresh();
        }

        public void StartGame(byte slotId)
        {
            CloseAllMenu();

            // Player's setting when return to main menu
            openedMenuIndex = 0;
            // Reset so that returning from gameplay lands on the main menu.
            previousMenuIndex = 0;
            GameSessionModel.GameSlotId = slotId;
            // Set GameSlotId before Load, so the right slot is read.
            // CloseAllMenu has already unpaused the game, so the map scene starts unpaused; a
            // corrupted save stays here to show its box.
            if (SaveGameUtility.Load())
                Application.LoadLevel("Map");
        }

        public void StartSpeedRunMode()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine("Speedrun mode is available in the full version of the game. It allows you to play through a specially designed sequence of levels competing to get the best time.");

            var message = stringBuilder.ToString();
            var buttonOkText = Localizer.Get( UILocalizationKeys.Button_OK );
            var messageBox = AtomicMessagebox.ShowMessage( message, () => { }, null, buttonOkText, null, true );
            messageBox.TextControl.alignment = TextAnchor.UpperLeft;
            var atomicText = messageBox.TextControl.GetComponent<AtomicText>();
            atomicText.StyleId = AtomicTextStyleId.Credits;
            atomicText.Refresh();
        }

        private void CloseAllMenu()
        {
            foreach (var menu in MenuObjects)
            {
                menu.SetActive(false);
            }

            // All menus are closed, so the game is unpaused.
            PauseManager.UnpauseGame();
        }

        /*
         *  Mono Behaviours 
         */

        private void Start()
        {
            // Default settings when loading MainMenu scene
            openedMenuIndex = 0;
            previousMenuIndex = 0;
            ShowMenu();
        }

        private void Update()
        {
            var keyPressed = GameInput.IsGameKeyDown(GameKey.Jump_C, true) || GameInput.IsGameKeyDown(GameKey.Start, true);

            // Confirm or Start inside a submenu closes an open message box or goes back; this is
            // skipped while the language or input menus are open, since they take the key.
            if (keyPressed
                && openedMenuIndex != 0
                && SceneSingleton<LanguageSelectionMenu>.Instance == null
                && SceneSingleton<InputSettingsMenu>.Instance == null)
            {
                MessageBoxBehaviour();
                return;
            }

            // Only the start key outside of the main menu scene is handled below.
            if (!GameInput.IsGameKeyDown(GameKey.Start, true) || Application.loadedLevelName == "MainMenu") return;

            // Pressing the start key on the main menu closes the main menu if it's open.
            if (openedMenuIndex == 0)
            {
                // In game, Start toggles the main menu as a pause screen.
                if (!MenuObjects[openedMenuIndex].activeInHierarchy)
                {
                    ShowMainMenu();
                }
                else
                {
                    CloseAllMenu();
                }
            }
            else
            {
                // quit and back to the main menu
                openedMenuIndex = previousMenuIndex;
                ShowMenu();
            }
        }

        private void MessageBoxBehaviour()
        {
            // Messagebox usage
            if (FindObjectsOfType<AtomicMessagebox>().Length != 0)
            {
                // Only the first box found is closed per key press.
                var box = FindObjectsOfType<AtomicMessagebox>().FirstOrDefault();
                box.Close();
            }
            else
                Return();
        }
    }
}
