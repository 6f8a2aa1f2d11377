/*
 * Shows SpriteFocused or SpriteUnfocused on the attached Image according to focus. The setter
 * redraws only on a real change. Before Start has cached the Image the redraw is skipped, and
 * Start then applies whatever focus was set in the meantime.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [RequireComponent(typeof (Image))]
    public class AtomicImage : MonoBehaviour, IAtomicFocusableControl
    {
        private Image image;

        private bool isFocused;

        /// <summary>
        /// Guards UpdateStyle, because image stays null until Start has run.
        /// </summary>
        private bool isStarted;

        public Sprite SpriteFocused;

        public Sprite SpriteUnfocused;

        public bool IsFocused
        {
            get { return this.isFocused; }
            set
            {
                if (this.IsFocused == value)
                {
                    return;
                }

                this.isFocused = value;
                this.UpdateStyle();
            }
        }

        private void Start()
        {
            this.image = this.GetComponent<Image>();
            this.isStarted = true;
            this.UpdateStyle();
        }

        private void UpdateStyle()
        {
            if (!this.isStarted)
            {
                return;
            }

            this.image.sprite = this.IsFocused ? this.SpriteFocused : this.SpriteUnfocused;
        }
    }
}
