/*
 * Builds and refreshes the three save slots of the start menu. Start removes existing children and
 * creates one SlotControl for each slot id 0–2. Each slot gets the used or free sprite for its id,
 * depending on whether a save file exists, and its events are wired. Focus goes to slot 0's
 * Continue button if that slot is used, or its New button if free. UpdateSlots repeats the
 * used-state, sprite and focus steps. It indexes slotsControls, which only Start fills. Delete
 * requests go through a Yes/No box before reaching MenuActionsController.DeleteGame, and start
 * requests go to ShowStartGameMessageBox.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;
using Localizer = Assets.BelnoFen.Scripts.Helpers.Localizer;

namespace Assets.BelnoFen.Scripts.UI.StartGameMenu {
    public class SlotsListControl : MonoBehaviour {
        private const int SlotsCount = 3;

        public MenuActionsController MenuActionsController;

        public SlotControl SlotControlPrefab;

        /// <summary>
        /// Both arrays are indexed by slot id, so each needs at least three entries.
        /// </summary>
        public Sprite[] SlotFreeSprites;

        public Sprite[] SlotUsedSprites;

        private SlotControl[] slotsControls;

        private void SlotControlDeleteGameHandler(byte slotId) {
            var msgBox = AtomicMessagebox.ShowMessage(Localizer.Get(Enums.UILocalizationKeys.StartGameMenu_DialogDeleteGame_Text),
                () => { MenuActionsController.DeleteGame(slotId); }, () => { },
                Localizer.Get(Enums.UILocalizationKeys.Button_Yes), Localizer.Get(Enums.UILocalizationKeys.Button_No));
            msgBox.DisableScrolling();
        }

        private void SlotControlStartGameHandler(byte slotId) {
            MenuActionsController.ShowStartGameMessageBox(slotId);
        }

        private void Start() {

            // Destroy is deferred until the end of the frame, so childCount and child indices stay
            // stable during this loop. The new slots are added only after it ends.
            for (int i = 0; i < transform.childCount; i++) {
                Destroy(transform.GetChild(i).gameObject, 0f);
            }

            Transform root = this.transform;
            this.slotsControls = new SlotControl[SlotsCount];

            for (byte slotId = 0; slotId < SlotsCount; slotId++) {
                var control = Instantiate(this.SlotControlPrefab);
                bool slotIsUsed = SaveGameUtility.IsSaveExists(slotId);

                control.SlotId = slotId;
                control.ImageSprite = slotIsUsed ? this.SlotUsedSprites[slotId] : SlotFreeSprites[slotId];
                control.IsSlotUsed = slotIsUsed;

                control.StartGame += this.SlotControlStartGameHandler;
                control.DeleteGame += this.SlotControlDeleteGameHandler;

                Transform trans = control.transform;
                trans.SetParent(root);
                // SetParent keeps world scale by default, so local scale is reset to keep the
                // prefab's size under this parent.
                trans.localScale = Vector3.one;

                this.slotsControls[slotId] = control;

                // Only the first slot gets focus, on Continue if it has a save and on New
                // otherwise.
                if (slotId == 0) {
                    FocusManager.Focus(control.IsSlotUsed
                        ? control.ButtonContinueControl
                        : control.ButtonNewGameControl);
                }
            }
        }

        private void UpdateSlots() {
            for (byte slotId = 0; slotId < SlotsCount; slotId++) {
                this.slotsControls[slotId].IsSlotUsed = SaveGameUtility.IsSaveExists(slotId);

                this.slotsControls[slotId].ImageSprite = this.slotsControls[slotId].IsSlotUsed
                    ? this.SlotUsedSprites[slotId]
                    : SlotFreeSprites[slotId];

                if (slotId == 0) {
                    FocusManager.Focus(this.slotsControls[slotId].IsSlotUsed
                        ? this.slotsControls[slotId].ButtonContinueControl
                        : this.slotsControls[slotId].ButtonNewGameControl);
                }
            }
        }

        public void OnSaveGameUpdate() {
            UpdateSlots();
        }

        private void OnEnable() {
            // The handler is removed again in OnDisable, so the scene's SaveGameManager does not
            // keep calling a disabled list.
            SceneSingleton<SaveGameManager>.Instance.GameSaveUpdate += UpdateSlots;
        }

        private void OnDisable() {
            SceneSingleton<SaveGameManager>.Instance.GameSaveUpdate -= UpdateSlots;
        }
    }
}
