/*
 * Keeps the enemy idle until a detected collider is more than 10 units to its right. On each such
 * frame it then rises toward that collider's height. Once level, it turns dynamic, sets direction
 * 1 and sorting order 1, and after that runs Move every frame.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemySnakeMovementController : EnemyMovementController
    {
        /// <summary>
        /// Separate from the base class's private awaked flag; AwakeEnemy does not set this one.
        /// </summary>
        private bool awaked;

        private float playerY;

        private float awakeDistance = 10f;

        protected override void Update()
        {
            this.DetectPlayer();

            if (this.playerDetector)
            {
                var playerPosition = this.playerDetector.transform.position;

                if (playerPosition.x > this.transform.position.x + awakeDistance && !awaked)
                {
                    this.AwakeSnake();
                }
            }

            if (this.awaked)
            {
                this.Move();
            }
        }

        private void AwakeSnake()
        {
            // The first height read is kept, so later player moves do not change the target; a
            // stored Y of exactly 0 is read again on each call.
            playerY = playerY != 0 ? playerY : playerDetector.transform.position.y;
                
            if (this.transform.position.y < playerY)
            {
                this.transform.Translate(Vector3.up * Time.deltaTime * 10);
            }
            else
            {
                this.direction = 1;
                this.EnemyRigidbody2D.isKinematic = false;
                this.awaked = true;
                this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1; 
            }       
        }
    }
}
