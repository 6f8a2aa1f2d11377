using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class SwampEnvironment : MonoBehaviour
    {
        /// <summary>
        /// Checks the collider's own object first, then its parent; a collider with no parent is
        /// no player.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collider2D)
        {
            var player = collider2D.GetComponent<PlayerModel>()
                         ?? collider2D.transform.parent?.GetComponent<PlayerModel>();

            // Ankilo is immune, and so is any non-player. The collider then turns solid until
            // they leave it, and the swamp works for no one while it is solid.
            if (player != null && player.DataObject.Name != "Ankilo")
            {
                player.MovementController.EnvironmentMovementController = SwampMovementController.Instance;
            }
            else
            {
                this.GetComponent<Collider2D>().isTrigger = false;
            }
        }

        /// <summary>
        /// A player leaving the swamp walks on default ground again.
        /// </summary>
        private void OnTriggerExit2D(Collider2D collider2D)
        {
            var player = collider2D.GetComponent<PlayerModel>()
                         ?? collider2D.transform.parent?.GetComponent<PlayerModel>();
            if (player != null && player.MovementController.EnvironmentMovementController == SwampMovementController.Instance)
            {
                player.MovementController.EnvironmentMovementController = DefaultMovementController.Instance;
            }
        }

        /// <summary>
        /// What stood on the solid swamp has left it, so it is a trigger again.
        /// </summary>
        private void OnCollisionExit2D(Collision2D collision2D)
        {
            this.GetComponent<Collider2D>().isTrigger = true;
        }
    }
}
