/*
 * Runs the base update, then, while something is detected, makes the body dynamic and rotates it
 * to match its velocity; for example, velocity (1, 1) gives 45°.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyPenguinMovementController : EnemyMovementController
    {
        protected override void Update()
        {
            base.Update();

            if (this.playerDetector != null)
            {
                this.EnemyRigidbody2D.isKinematic = false;

                var velocity = this.EnemyRigidbody2D.velocity;

                float angle = Mathf.Atan2(
                    velocity.y,
                    velocity.x)
                              * Mathf.Rad2Deg;

                this.EnemyRigidbody2D.MoveRotation(angle);
            }
        }
    }
}
