/*
 * Placeholder camp item used for choosing no mount. Setup stores one icon sprite, which is
 * returned for both the available and the not-available icon. It also adds a SpriteRenderer
 * showing the display sprite and hides the object from the hierarchy and from scene saves.
 */
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.CampMenu
{
    public class DummyCampItem : MonoBehaviour, ICampItem
    {
        private Sprite sprite;

        /// <summary>
        /// A null Self is how the camp menu recognises the placeholder.
        /// </summary>
        public GameObject Self { get { return null; } }

        public Sprite GetItemCampAvailableSprite()
        {
            return this.sprite;
        }

        public Sprite GetItemCampNotAvailableSprite()
        {
            return this.sprite;
        }

        public ICampItem Setup(Sprite iconSprite, Sprite displaySprite)
        {
            this.sprite = iconSprite;

            var spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = displaySprite;
            gameObject.hideFlags = HideFlags.HideAndDontSave;
            return this;
        }
    }
}
