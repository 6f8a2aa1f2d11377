using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    /// <summary>
    /// Jumps forward in one impulse each time IsMoving turns true; the base Update calls Move every
    /// frame.
    /// </summary>
    public class EnemyCrabMovementController : EnemyMovementController
    {
        protected override void Start()
        {
            base.Start();
            this.IsMoving = true;
        }

        /// <summary>
        /// One jump clears IsMoving, so the next frames wait for the timer to set it again.
        /// </summary>
        public override void Move()
        {
            if (!this.EnemyModel.CanMove || !this.IsMoving)
            {
                return;
            }

            var directionMultiplier = !this.EnemyModel.IsFacingRight ? -1 : 1;

            var jumpVector = new Vector3(2, this.MovingDistance);

            // y is MovingDistance squared times Speed: with distance 1 and speed 1 the impulse is
            // (±2, 1).
            this.EnemyRigidbody2D.AddForce(new Vector2(jumpVector.x * directionMultiplier, jumpVector.y * this.MovingDistance) * this.Speed, ForceMode2D.Impulse);
            this.IsMoving = false;

            this.StartCoroutine(this.WaitForMoving());
        }

        /// <summary>
        /// Each jump starts one of these timers, which sets IsMoving again 8 seconds after it.
        /// </summary>
        private IEnumerator WaitForMoving()
        {
            yield return new WaitForSeconds(2f);

            this.IsMoving = false;

            yield return new WaitForSeconds(6f);

            this.IsMoving = true;
        }
    }
}
