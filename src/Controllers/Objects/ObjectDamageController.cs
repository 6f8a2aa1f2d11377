/*
 * A hazard that damages an object tagged Player when it collides with it, and plays that player's
 * damage effects.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class ObjectDamageController : MonoBehaviour
    {
        public int Damage = 1;

        private PlayerModel character;

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                character = collision2D.gameObject.GetComponent<PlayerModel>();
                if (!object.ReferenceEquals(character, null))
                {
                    TakeDamage();
                }
            }
        }

        private void TakeDamage()
        {
            // If this hit would bring health to zero or below while the player is not riding a
            // mount, Starving is cleared first. For example, Health 1 and Damage 1 clears it.
            if (!character.IsRidingMount && character.DataObject.Health <= Damage)
            {
                character.Starving = false;
            }

            character.DataObject.TakeDamage(Damage);
            character.EffectsByDamageTaken();
        }
    }
}
