using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class SwampEnvironment : MonoBehaviour
    {
        /// <summary>
        /// Checks the collider's own object first, then its parent; a collider with no parent
        /// throws here.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collider2D)
        {
            var player = collider2D.GetComponent<PlayerModel>()
                         ?? collider2D.transform.parent.GetComponent<PlayerModel>();

            // Ankilo is immune, and so is any non-player. The collider then turns solid for good
            // and the swamp stops working for everyone.
            if (player != null && player.DataObject.Name != "Ankilo")
            {
                player.MovementController.EnvironmentMovementController = SwampMovementController.Instance;
            }
            else
            {
                this.GetComponent<Collider2D>().isTrigger = false;
            }
        }
    }
}
