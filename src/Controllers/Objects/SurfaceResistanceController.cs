/*
 * A water or mud surface that slows a player while inside its trigger. The first stay with a
 * PlayerModel lowers MovementSpeed by ResistanceValue, and exit adds it back. For example, 12
 * becomes 11.5 and then 12 again.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class SurfaceResistanceController : MonoBehaviour
    {
        public float ResistanceValue = 0.5f;

        /// <summary>
        /// A single flag per surface, not per player. It keeps the reduction from being applied on
        /// every stay callback.
        /// </summary>
        private bool inWater;

        private void OnTriggerExit2D(Collider2D collider2D)
        {
            if (!this.inWater)
            {
                return;
            }

            var character = collider2D.gameObject.GetComponent<PlayerModel>();
            if (character != null)
            {
                inWater = false;
                // This undoes the single reduction made in OnTriggerStay2D.
                character.MovementController.MovementSpeed += ResistanceValue;
            }
        }

        private void OnTriggerStay2D(Collider2D collider2D)
        {
            if (this.inWater)
            {
                return;
            }

            var character = collider2D.gameObject.GetComponent<PlayerModel>();
            if (character != null)
            {
                inWater = true;
                character.MovementController.MovementSpeed -= ResistanceValue;
            }
        }
    }
}
