/*
 * Links numbered save slots to files and forwards reads and writes to SaveLoadGameObserver. Load
 * resets the data when the slot has no file, and otherwise parses the file. If parsing fails, it
 * shows a message box whose only button returns to the main menu. Save writes the current
 * SaveGameDataContainer state to the slot's file. DeleteSave removes the file and clears the
 * in-memory progress.
 */
using System;
using System.IO;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

using Localizer = Assets.BelnoFen.Scripts.Helpers.Localizer;

namespace Assets.BelnoFen.Scripts.UI {
    public static class SaveGameUtility {

        /// <summary>
        /// Returns early when there is no file, so the in-memory container is left as it is in that
        /// case.
        /// </summary>
        public static void DeleteSave(byte slotId) {
            if (!IsSaveExists(slotId)) {
                return;
            }
            FileHelper.DeleteFileIfExists(GetSaveFilePath(slotId));
            // The in-memory progress is cleared along with the file; the node id goes back to 2,
            // not 0.
            SaveGameDataContainer.LevelIsFinished = false;
            SaveGameDataContainer.CompletedLevelsArray.Clear();
            SaveGameDataContainer.CurrentNodeId = 2;
            SaveGameDataContainer.Gems = 0;
            SaveGameDataContainer.Mounts.Clear();
            SaveGameDataContainer.Weapons.Clear();
        }

        public static bool IsSaveExists(int slotId) {
            return File.Exists(GetSaveFilePath(slotId));
        }

        /// <summary>
        /// An empty slot starts fresh through Reset rather than reading a file. False for a
        /// corrupted save, after showing the box that leads back to the main menu.
        /// </summary>
        public static bool Load() {
            if (!IsSaveExists(GameSessionModel.GameSlotId)) {
                SaveGameDataContainer.Reset();
                return true;
            }

            try {

                SaveLoadGameObserver.LoadSavedGameData(GetSaveFilePath(GameSessionModel.GameSlotId));
                return true;
            }
            catch (Exception) {
                // Only the Yes button is shown, and its callback loads MainMenu; no cancel
                // callback is passed.
                const bool HideCancelButton = true;
                AtomicMessagebox msgBox = AtomicMessagebox.ShowMessage(Localizer.Get(Enums.UILocalizationKeys.StartGameMenu_DialogSaveCorrupted_Text),
                    () => { Application.LoadLevel("MainMenu"); }, null,
                    Localizer.Get(Enums.UILocalizationKeys.Button_Yes), null, HideCancelButton);
                msgBox.DisableScrolling();
                // False lets the caller stop entering the game with the corrupted data.
                return false;
            }
        }

        public static void Save() {
            SaveLoadGameObserver.SaveGameData(GetSaveFilePath(GameSessionModel.GameSlotId));
        }

        /// <summary>
        /// For example, slot 1 gives save1.sav inside the Saves folder under the dynamic data path.
        /// </summary>
        private static string GetSaveFilePath(int sloId) {
            return Path.Combine(PathHelper.GetAbsolutePathAtDynamicData(@"Saves"), string.Format("save{0}.sav", sloId));
        }
    }
}
