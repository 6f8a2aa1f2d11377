/*
 * An environmental projectile that turns each physics step to face its direction of travel. On
 * hitting an object with a PlayerModel it deals Damage, plays the damage effects and removes
 * itself. Hits on anything else leave it in play.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles
{
    public class EnvironmentProjectilesController : MonoBehaviour
    {
        public int Damage = 1;

        private Rigidbody2D projectileRigidbody2D;

        private void FixedUpdate()
        {
            var velocity = projectileRigidbody2D.velocity;
            // For example, a velocity of (0, 1) gives 90°, pointing up.
            var angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;

            projectileRigidbody2D.MoveRotation(angle);
        }

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            var character = collision2D.gameObject.GetComponent<PlayerModel>();
            if (character != null)
            {
                character.DataObject.TakeDamage(Damage);
                character.EffectsByDamageTaken();

                Destroy(this.gameObject);
            }
        }

        private void OnEnable()
        {
            // The rigidbody is fetched on enable, before the first FixedUpdate reads it.
            projectileRigidbody2D = GetComponent<Rigidbody2D>();
        }
    }
}
