/*
 * Makes a stationary polyp enemy shoot a projectile straight at a player detected within 15 units,
 * at most once every 2 seconds. Start turns off movement. Update calls CreateProjectile while
 * CanAttack holds, and CreateProjectile starts AttackDelay, which clears CanAttack and restores it
 * later.
 */
using System.Collections;

using Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyPolypModel : EnemyModel
    {
        public GameObject PolypWeapon;
        private WeaponPolypProjectile polypProjectile;

        private float detectRange = 15f;
        private float projectileSpeed = 10f;

        protected override void Start ()
        {
            base.Start ();
            CanMove = false;
        }

        protected override void Update ()
        {
            base.Update ();
            DetectPlayer (detectRange);

            if (playerDetector && CanAttack)
            {
                CreateProjectile ();
            }
        }

        private IEnumerator AttackDelay ()
        {
            CanAttack = false;
            yield return new WaitForSeconds (2f);
            CanAttack = true;
        }

        private void CreateProjectile ()
        {
            var nextPos = playerDetector.transform.position;
            GameObject projectile =
                Instantiate(PolypWeapon, transform.position,
                            Quaternion.identity) as GameObject;
            // Keeps the component from the first projectile only; later shots leave the field as
            // it is.
            polypProjectile  = polypProjectile ?? projectile.GetComponent <WeaponPolypProjectile>();
            var polypRigidBody = projectile.GetComponent <Rigidbody2D>();

            // A unit direction to the player, times 10, is used as both velocity and impulse; a
            // player 3 to the right and 4 up gives a velocity of (6, 8).
            Vector3 velocity = nextPos - transform.position;
            velocity = velocity.normalized;
            polypRigidBody.velocity = velocity * projectileSpeed;
            polypRigidBody.AddForce(velocity * projectileSpeed, ForceMode2D.Impulse);
            animator.SetTrigger ("Attack");

            StartCoroutine (AttackDelay ());
        }
    }
}
