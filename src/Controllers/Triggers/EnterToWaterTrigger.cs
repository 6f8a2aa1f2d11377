/*
 * Toggles water movement when the player's collider leaves this trigger. The PlayerModel and
 * MountModel are read from the collider's parent object. A mount whose data name is not "Plesio"
 * is marked dead. Then IsInWater is flipped on the session's mount movement controller, or on the
 * player's when the session has no mount. Finally a water splash sound plays.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Triggers
{
    public class EnterToWaterTrigger: MonoBehaviour
    {
        void OnTriggerExit2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag == "Player")
            {
                var playerModel = collider2D.transform.parent.gameObject.GetComponent<PlayerModel>();
                var mountModel = collider2D.transform.parent.gameObject.GetComponent<MountModel>();

                if (ReferenceEquals(playerModel, null)) return;
                if (!ReferenceEquals(mountModel, null) && mountModel.DataObject.Name != "Plesio")
                {
                    mountModel.DataObject.IsDead = true;
                }
                
                var movementController = GameSessionModel.MountModel == null
                    ? GameSessionModel.PlayerModel.MovementController
                    : GameSessionModel.MountModel.MovementController;

                // The flag is flipped and not set, so each exit alternates between in-water and
                // out-of-water movement.
                movementController.IsInWater = !movementController.IsInWater;

                AudioSystem.PlaySound(SoundAction.d_water_jump_01);
            }
        }
    }
}
