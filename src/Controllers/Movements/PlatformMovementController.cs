/*
 * A platform that moves straight down by Distance from its start position. At the bottom it either
 * jumps back to the start (Loop) or glides back up and repeats. A player touching the platform is
 * carried along vertically by the same step size each physics step. Leaving this object's trigger
 * turns every EdgeCollider2D under its parent back on.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements
{
    public class PlatformMovementController : MonoBehaviour
    {
        /// <summary>
        /// Seconds the green path line stays visible in the Scene view.
        /// </summary>
        private const int DebugLineDuration = 3600;

        public float Distance = 1;
        public bool Loop;
        public float MovingSpeed = 1;

        /// <summary>
        /// False while heading down to targetPosition, true while returning to startPosition.
        /// </summary>
        private bool reached;
        private Vector3 startPosition, targetPosition;
        private GameObject player;
        private SpriteRenderer platformSpriteRenderer;

        private void MovePlatform(Vector3 position, Vector3 towrds)
        {
            // The step is MovingSpeed / 100 units per physics step. For example, a speed of 1
            // gives 0.01, which is 0.5 units per second at a 0.02 s step.
            transform.position = Vector3.MoveTowards(position, towrds, MovingSpeed / 100);

            if (player)
            {
                // The player moves only vertically, toward the target's height, and keeps their
                // own x. The two-component Vector3 sets the player's z to 0.
                player.transform.position = Vector3.MoveTowards(new Vector3(player.transform.position.x, player.transform.position.y), new Vector3(player.transform.position.x, towrds.y), MovingSpeed / 100);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                // The player is carried only between collision enter and exit.
                player = collision2D.gameObject;
            }
        }

        private void OnCollisionExit2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                player = null;
            }
        }

        private void OnTriggerExit2D(Collider2D collider2D)
        {
            // This needs a parent transform. Every EdgeCollider2D under that parent, including any
            // on this object, is enabled.
            var colliders = gameObject.transform.parent.GetComponentsInChildren<EdgeCollider2D>();
            foreach (var collider in colliders)
            {
                collider.enabled = true;
            }
        }

        private void Start()
        {
            startPosition = transform.position;
            // The target lies directly below the start by Distance.
            targetPosition = new Vector3(startPosition.x, startPosition.y - Distance);

            platformSpriteRenderer = GetComponent<SpriteRenderer>();
            Debug.DrawLine(startPosition, targetPosition, Color.green, DebugLineDuration);
        }

        private void FixedUpdate()
        {
            var distanceToTarget = 0f;

            if (!reached)
            {
                distanceToTarget = Vector3.Distance(transform.position, targetPosition);
                // Arrival counts within 0.1 units, so the platform can stop short of the exact
                // target.
                if (distanceToTarget >= .1f)
                {
                    MovePlatform(transform.position, targetPosition);
                }
                else if (Loop)
                {
                    // With Loop on, the platform snaps to the top with no upward travel, and
                    // reached stays false.
                    transform.position = startPosition;
                }
                else
                {
                    reached = true;
                }
            }
            else
            {
                distanceToTarget = Vector3.Distance(transform.position, startPosition);
                if (distanceToTarget >= .1f)
                {
                    MovePlatform(transform.position, startPosition);
                }
                else
                {
                    // Back at the start, the next step heads down again.
                    reached = false;
                }
            }
        }
    }
}
