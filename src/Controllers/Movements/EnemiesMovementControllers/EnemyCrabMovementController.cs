using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    /// <summary>
    /// Jumps forward in one impulse each time IsMoving is true, since the base Update calls Move
    /// every frame.
    /// </summary>
    public class EnemyCrabMovementController : EnemyMovementController
    {
        protected override void Start()
        {
            base.Start();
            this.IsMoving = true;
        }

        /// <summary>
        /// The same jump is repeated every frame for as long as IsMoving stays true.
        /// </summary>
        public override void Move()
        {
            if (!this.EnemyModel.CanMove)
            {
                return;
            }

            var isFacingRight = !this.EnemyModel.IsFacingRight ? -1 : 1;

            var jumpVector = new Vector3(2, this.MovingDistance);

            // y is MovingDistance squared times Speed: with distance 1 and speed 1 the impulse is
            // (±2, 1).
            this.EnemyRigidbody2D.AddForce(new Vector2(jumpVector.x * isFacingRight, jumpVector.y * this.MovingDistance) * this.Speed, ForceMode2D.Impulse);

            this.StartCoroutine(this.WaitForMoving());
        }

        /// <summary>
        /// Each Move starts another of these timers, so several overlap and flip IsMoving out of
        /// step.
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
