using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class QuickSandEnvironment : MonoBehaviour
    {
        /// <summary>
        /// Checks the collider's own object first, then its parent, for child colliders of the
        /// player. A collider with no parent is no player.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collider2D)
        {
            var player = collider2D.GetComponent<PlayerModel>()
                         ?? collider2D.transform.parent?.GetComponent<PlayerModel>();

            // The Raptor is immune, and so is any non-player. For them the trigger turns solid,
            // which stops this callback until they leave it.
            if (player != null && player.DataObject.Name != "Raptor")
            {
                player.MovementController.EnvironmentMovementController = QuicksandMovementController.Instance;
            }
            else
            {
                this.GetComponent<Collider2D>().isTrigger = false;
            }
        }

        /// <summary>
        /// A player leaving the quicksand walks on default ground again.
        /// </summary>
        private void OnTriggerExit2D(Collider2D collider2D)
        {
            var player = collider2D.GetComponent<PlayerModel>()
                         ?? collider2D.transform.parent?.GetComponent<PlayerModel>();
            if (player != null && player.MovementController.EnvironmentMovementController == QuicksandMovementController.Instance)
            {
                player.MovementController.EnvironmentMovementController = DefaultMovementController.Instance;
            }
        }

        /// <summary>
        /// What stood on the solid quicksand has left it, so it is a trigger again.
        /// </summary>
        private void OnCollisionExit2D(Collision2D collision2D)
        {
            this.GetComponent<Collider2D>().isTrigger = true;
        }
    }
}
