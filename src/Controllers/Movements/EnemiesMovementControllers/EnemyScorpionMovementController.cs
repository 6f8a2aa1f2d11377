/*
 * Replaces the base Move. On the ground and able to move, it turns at obstacles and plays Moving,
 * but it only moves while something is detected: it leaps with a (−Speed, 40) impulse at most once
 * per second and slides left between leaps. It marks itself dead once no camera renders it.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyScorpionMovementController : EnemyMovementController
    {
        private bool canJump = true;

        public override void Move()
        {
            this.GroundCheck();
            if (!this.EnemyModel.CanMove || !this.EnemyModel.IsGrounded)
            {
                this.IsMoving = false;
                this.StopAnimation("Moving");
                return;
            }

            this.DetectLet();
            this.PlayAnimation("Moving", BoolState);

            this.IsMoving = true;

            if (this.playerDetector != null)
            {
                if (canJump)
                {
                    this.EnemyRigidbody2D.AddForce(new Vector2(-1 * this.Speed, 40), ForceMode2D.Impulse);
                    canJump = false;

                    this.StartCoroutine(JumpDelay());
                }
                else
                {
                    // Between leaps it always slides left, whatever direction holds.
                    this.transform.Translate(-Vector2.right * Speed * Time.deltaTime);
                }
            }
        }

        private void OnBecameInvisible()
        {
            this.EnemyModel.DataObject.IsDead = true;
        }

        private IEnumerator JumpDelay()
        {
            yield return new WaitForSeconds(1f);
            this.canJump = true;
        }
    }
}
