/*
 * Moves the enemy up and down between its start height and MovingDistance below it (start y 5 and
 * distance 1 give 4 to 5), turning at each end. This Move skips the base ground and obstacle
 * checks.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyWoodSpiderMovementController : EnemyMovementController
    {
        private SpriteRenderer webSprite;

        private LayerMask startPointLayer = 4;

        public override void Move()
        {
            Distance = new Vector2(0, this.startPosition.y - this.MovingDistance);

            Debug.DrawLine(startPosition, new Vector3(startPosition.x, Distance.y), Color.green, 10000f);

            if (this.transform.position.y >= this.startPosition.y)
            {
                this.direction = -1;
            }
            else if (this.transform.position.y <= Distance.y)
            {
                this.direction = 1;
            }

            this.transform.Translate(Vector3.up * direction * this.Speed * Time.deltaTime);
        }
    }
}
