/*
 * Makes the Banshee enemy play its Attack animation at a player detected within 30 units in front,
 * then wait 3 seconds before the next one. Update only sets the trigger and starts the cooldown.
 * CreateProjectile, which spawns and launches the projectile, is public and is not called here.
 */
using System.Collections;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyBansheeModel : EnemyModel
    {
        public GameObject BansheeProjectile;

        private float detectRadius = 30;

        public void CreateProjectile ()
        {
            // The spawn side comes from facing: facing right spawns 2.6 units to the left, facing
            // left 2.6 units to the right.
            int moveDirection = IsFacingRight ? -1 : 1;
            var nextXPos = new Vector3
            {
                x = transform.position.x + 2.6f * moveDirection,
                y = transform.position.y
            };

            GameObject projectile =
                Instantiate(BansheeProjectile, nextXPos,
                            Quaternion.identity) as GameObject;

            // The x scale is 1 when moving left and -1 when moving right, which mirrors the
            // projectile to its direction of travel.
            var nextXScale = new Vector3
            {
                x = -moveDirection,
                y = projectile.transform.localScale.y
            };

            projectile.transform.localScale = nextXScale;
            var projectileRigidBody = projectile.GetComponent <Rigidbody2D>();
            // A still prefab fired right gets velocity (1, 0), then an impulse of (1, 0).
            projectileRigidBody.velocity = new Vector2(1f + projectileRigidBody.velocity.x, 0) * moveDirection;
            projectileRigidBody.AddForce (moveDirection * Vector2.right, ForceMode2D.Impulse);
        }

        private bool CheckAttackDirection ()
        {
            if (IsFacingRight)
            {
                return playerDetector.transform.position.x <= transform.position.x;
            }

            return playerDetector.transform.position.x >= transform.position.x;
        }

        private IEnumerator WaitForAttak ()
        {
            // Clears CanAttack at once, so Update does not set the trigger again during the
            // 3-second wait.
            CanAttack = false;
            yield return new WaitForSeconds (3f);
            CanAttack = true;
        }

        protected override void Update ()
        {
            base.Update ();
            DetectPlayer (detectRadius);
            if (playerDetector && CheckAttackDirection () && CanAttack)
            {
                animator.SetTrigger ("Attack");
                StartCoroutine (WaitForAttak ());
            }
        }
    }
}
