/*
 * Adds a sine-wave flight mode to the base enemy movement. Move toggles the Moving animation on
 * CanMove and then runs either the base walk or SineMove, chosen by MovementType. SineMove drifts
 * a base point along the object's right axis and places the enemy at that point plus a vertical
 * sine offset.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyFlyingMovementController : EnemyMovementController
    {
        private float frequency = 5f;

        private float magnitude = 5f;

        private float moveTime;

        private Vector2 velocity;

        public enum EnemiesMovementType
        {
            Normal,

            Sin
        }

        public EnemiesMovementType MovementType;

        public override void Move()
        {
            if (!this.EnemyModel.CanMove)
            {
                this.StopAnimation("Moving");
                return;
            }

            this.PlayAnimation("Moving", BoolState);

            switch (this.MovementType)
            {
                case EnemiesMovementType.Normal:
                    base.Move();
                    break;

                case EnemiesMovementType.Sin:
                    this.SineMove();
                    break;

                default:
                    base.Move();
                    break;
            }
        }

        public void SineMove()
        {
            var directionMultiplier = 1;
            if (this.playerDetector)
            {
                this.CalculateDistance();
                directionMultiplier = !this.EnemyModel.IsFacingRight ? 1 : -1;
            }

            this.startPosition += directionMultiplier * this.transform.right * Time.deltaTime * this.Speed;
            // With frequency 5 and magnitude 5 the enemy swings 5 units above and below the
            // drifting point, one full cycle about every 1.26 s (2π/5).
            this.transform.position = this.startPosition + Vector3.up * Mathf.Sin(Time.time * this.frequency) * this.magnitude;
        }
    }
}
