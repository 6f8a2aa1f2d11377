using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class QuickSandEnvironment : MonoBehaviour
    {
        /// <summary>
        /// Checks the collider's own object first, then its parent, for child colliders of the
        /// player. A collider with no parent throws here.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collider2D)
        {
            var player = collider2D.GetComponent<PlayerModel>()
                         ?? collider2D.transform.parent.GetComponent<PlayerModel>();

            // The Raptor is immune, and so is any non-player. For them the trigger turns solid,
            // which stops this callback for good.
            if (player != null && player.DataObject.Name != "Raptor")
            {
                player.MovementController.EnvironmentMovementController = QuicksandMovementController.Instance;
            }
            else
            {
                this.GetComponent<Collider2D>().isTrigger = false;
            }
        }
    }
}
