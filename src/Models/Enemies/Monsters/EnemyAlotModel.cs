/*
 * Makes the Alot enemy fire a beam at a player detected in front of it, then wait 1.5 seconds
 * before it can fire again. Update detects within 15 units and compares the player's side with the
 * facing. It then sets the Attack trigger, spawns the beam and clears CanAttack. The coroutine
 * started by UseBeam sets CanAttack back.
 */
using System.Collections;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyAlotModel : EnemyModel
    {
        public GameObject AlotBeam;

        private float detectRadius = 15;

        public void UseBeam ()
        {
            // Facing right spawns to the left (-1) and facing left to the right (+1), matching
            // CheckAttackDirection.
            int moveDirection = IsFacingRight ? -1 : 1;
            var nextXBeam = new Vector3
            {
                x = transform.position.x + 2.6f * moveDirection,
                y = transform.position.y
            };
            GameObject beam =
                Instantiate(AlotBeam, nextXBeam,
                            Quaternion.identity) as GameObject;

            var beamRigidBody = beam.GetComponent <Rigidbody2D>();
            // Velocity is (1 + the prefab's x velocity) × direction, plus an impulse of 1 along
            // it; a still prefab fired left starts at (-1, 0).
            beamRigidBody.velocity = new Vector2(1f + beamRigidBody.velocity.x, 0) * moveDirection;
            beamRigidBody.AddForce (moveDirection * Vector2.right, ForceMode2D.Impulse);
            StartCoroutine(WaitForAttak ());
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
            yield return new WaitForSeconds (1.5f);
            CanAttack = true;
        }

        protected override void Update ()
        {
            base.Update ();
            DetectPlayer (detectRadius);
            if (playerDetector && CheckAttackDirection () && CanAttack)
            {
                animator.SetTrigger ("Attack");
                UseBeam ();
                // Clearing this after UseBeam is fine, because its coroutine only sets CanAttack
                // back after the wait.
                CanAttack = false;
            }
        }
    }
}
