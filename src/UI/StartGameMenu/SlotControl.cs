/*
 * One save-slot tile in the start menu. It holds an icon, a selector highlight and
 * Continue/Delete/New buttons. OnStartGame and OnDeleteGame raise StartGame and DeleteGame with
 * this tile's SlotId. Update checks button focus every frame and turns the highlight on or off
 * when focus changes.
 */
using System;
using Assets.BelnoFen.Scripts.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.StartGameMenu {
    public class SlotControl : MonoBehaviour {

        public Button ButtonContinueControl;

        public Button ButtonDeleteGameControl;

        public Button ButtonNewGameControl;

        public Image IconControl;

        public Image SelectorControl;

        public event Action<byte> DeleteGame;

        public event Action<byte> StartGame;

        public Sprite ImageSprite {
            get { return IconControl.sprite; }
            set { IconControl.sprite = value; }
        }

        /// <summary>
        /// A used slot shows Continue and Delete, and a free slot shows only New.
        /// </summary>
        public bool IsSlotUsed {
            get { return isSlotUsed; }
            set {
                isSlotUsed = value;
                this.ButtonContinueControl.gameObject.SetActive(this.IsSlotUsed);
                this.ButtonDeleteGameControl.gameObject.SetActive(this.IsSlotUsed);
                this.ButtonNewGameControl.gameObject.SetActive(!this.IsSlotUsed);
            }
        }

        /// <summary>
        /// Turns all three buttons on or off together, ignoring the used/free split; whichever of
        /// the two setters ran last decides what is visible.
        /// </summary>
        public bool IsSlotSelected {
            get { return isSlotSelected; }
            set {
                isSlotSelected = value;
                this.ButtonContinueControl.gameObject.SetActive(isSlotSelected);
                this.ButtonDeleteGameControl.gameObject.SetActive(isSlotSelected);
                this.ButtonNewGameControl.gameObject.SetActive(isSlotSelected);
            }
        }

        public byte SlotId { get; set; }

        private bool isSlotUsed;

        private bool isSlotSelected;

        /// <summary>
        /// The local copy keeps the null check and the call on the same delegate.
        /// </summary>
        public void OnDeleteGame() {
            var handler = this.DeleteGame;
            if (handler != null) {
                handler(this.SlotId);
            }
        }

        public void OnStartGame() {
            var handler = this.StartGame;
            if (handler != null) {
                handler(this.SlotId);
            }
        }

        /// <summary>
        /// Starting as true means the first Update with nothing focused really applies false and
        /// hides the highlight. A starting value of false would be skipped by the setter's equality
        /// check.
        /// </summary>
        bool isFocused = true;
        void Update()
        {
            IsFocused = ButtonContinueControl.IsFocused() || ButtonNewGameControl.IsFocused() || ButtonDeleteGameControl.IsFocused();
        }

        public bool IsFocused
        {
            set
            {
                // The guard means the highlight objects change only when focus changes, not every
                // frame.
                if (isFocused == value) return;
                isFocused = value;

                SelectorControl.enabled = isFocused;
                // Only the first child of Continue and Delete is toggled; the New button's
                // children are left alone.
                ButtonContinueControl.transform.GetChild(0).gameObject.SetActive(isFocused);
                ButtonDeleteGameControl.transform.GetChild(0).gameObject.SetActive(isFocused);
            }
            get
            {
                return isFocused;
            }
        }
    }
}
