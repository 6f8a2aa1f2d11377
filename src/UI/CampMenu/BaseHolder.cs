using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.CampMenu
{
    /// <summary>
    /// Shows the large picture of the item chosen in the camp.
    /// </summary>
    public class BaseHolder : MonoBehaviour
    {
        public Image ImageControl;

        private ICampItem selectedItem;

        /// <summary>
        /// The picture is read from the item's SpriteRenderer, which the "no mount" entry carries
        /// too; null clears it.
        /// </summary>
        public ICampItem SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                this.selectedItem = value;

                var sprite = value == null ? null : ((Component)value).GetComponent<SpriteRenderer>().sprite;
                this.ImageControl.sprite = sprite;
                this.ImageControl.enabled = sprite != null;
            }
        }
    }
}
