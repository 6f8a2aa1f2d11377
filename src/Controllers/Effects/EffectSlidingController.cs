/*
 * Puts a touching player on ice movement. While a Player-tagged body stays in contact,
 * slidingEnabled is set, though not for the character named Styrako, and FixedUpdate assigns
 * IceMovementController on every physics step. On exit the flag clears, and default movement comes
 * back only if ice is still the player's environment, so an environment set meanwhile is kept.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectSlidingController : MonoBehaviour
    {
        private bool slidingEnabled;

        /// <summary>
        /// Holds the last player seen in contact; the exit handler reads it only while
        /// slidingEnabled is true, and that flag is set only after this field was filled.
        /// </summary>
        private PlayerModel player;

        private void OnCollisionStay2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                this.player = collision2D.gameObject.GetComponent<PlayerModel>();
                if (!ReferenceEquals(this.player, null))
                {
                    if (this.player.DataObject.Name != "Styrako")
                    {
                        this.slidingEnabled = true;
                    }
                }
            }
        }

        private void OnCollisionExit2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                // Leaving the ice gives the player the default ground back.
                if (this.slidingEnabled && this.player.MovementController.EnvironmentMovementController == IceMovementController.Instance)
                {
                    this.player.MovementController.EnvironmentMovementController = DefaultMovementController.Instance;
                }

                this.slidingEnabled = false;
            }
        }

        private void FixedUpdate()
        {
            if (this.slidingEnabled)
            {
                this.player.MovementController.EnvironmentMovementController =
                    IceMovementController.Instance;
            }
        }
    }
}
