/*
 * Default land movement, shared through one instance. Apply resets the player's jump, gravity and
 * speed numbers and rigidbody settings to their land values when this environment becomes active.
 * Move runs every physics step after PlayerMovementController has worked out Direction and
 * IsMoving: it sets horizontal velocity, picks the animator layer for ground or swimming, updates
 * the animator flags and turns the player to face the input direction. Rigidbody gravity is
 * switched off here because PlayerMovementController applies gravity itself by easing the vertical
 * velocity. UnderwaterMovementController reuses this Move as well.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class DefaultMovementController : IEnvironmentMovementController
    {
        /// <summary>
        /// Only this instance exists, because the constructor is private. PlayerMovementController
        /// compares environments by reference, so passing this instance again does not re-run
        /// Apply.
        /// </summary>
        public static readonly DefaultMovementController Instance = new DefaultMovementController();

        private DefaultMovementController()
        {
        }

        /// <summary>
        /// Called by the PlayerMovementController.EnvironmentMovementController setter on switching
        /// back to land. It restores every tuning value that other environments change. Only
        /// animator layer 0 is set here; layer 1 keeps its weight until Move sets it.
        /// </summary>
        public virtual void Apply(PlayerMovementController movementController)
        {
            movementController.GravityLerpSpeed = 5f;
            movementController.GravityVelocity = -50;
            movementController.JumpVelocityMultiplier = 45f;
            movementController.MaxJumpDuration = 0.35f;
            movementController.MinJumpDuration = 0.06f;
            movementController.MovementSpeed = 12;

            movementController.PlayerRigidbody2D.drag = 0;
            // Physics gravity stays off because ProcessJump eases the vertical velocity toward
            // GravityVelocity itself. Leaving gravityScale above zero would add a second pull.
            movementController.PlayerRigidbody2D.gravityScale = 0f;
            movementController.gameObject.GetComponent<Animator>().SetLayerWeight(0, 1);
        }

        public virtual void Move(PlayerMovementController movementController)
        {
            if (movementController.IsMoving && movementController.Player.CanMove)
            {
                // When the player is in water and off the ground, the swimming layer (1) takes
                // over from the ground layer (0). Touching ground in water, or being out of water,
                // switches back.
                if (!movementController.IsCollideWithGround() && movementController.IsInWater)
                {
                    movementController.gameObject.GetComponent<Animator>().SetLayerWeight(0, 0);
                    movementController.gameObject.GetComponent<Animator>().SetLayerWeight(1, 1);
                }
                else
                {
                    movementController.gameObject.GetComponent<Animator>().SetLayerWeight(0, 1);
                    movementController.gameObject.GetComponent<Animator>().SetLayerWeight(1, 0);
                }

                if (movementController.Player.IsCollidingWall)
                {
                    // Against a wall the player is nudged 0.1 away from the facing side instead of
                    // driving into it. For example, facing right gives x = -0.1.
                    movementController.PlayerRigidbody2D.velocity = new Vector2((movementController.Player.IsFacingRight ? -1 : 1) * .1f, movementController.PlayerRigidbody2D.velocity.y);
                }
                else
                {
                    // For example, Direction -1 and MovementSpeed 12 give x = -12, while the
                    // vertical velocity is kept.
                    movementController.PlayerRigidbody2D.velocity = new Vector2(movementController.Direction * movementController.MovementSpeed, movementController.PlayerRigidbody2D.velocity.y);
                }

                // This small push is added on top of the velocity just set. At MovementSpeed 12
                // and a 0.02 s step it comes to 0.24.
                movementController.PlayerRigidbody2D.AddForce(Vector2.right * movementController.Direction * movementController.MovementSpeed * Time.fixedDeltaTime);

                movementController.gameObject.GetComponent<Animator>().SetBool("isMoving", true);

                // The float is written only when animator layer 0 has a state whose name hashes to
                // "movingSpeed". At speed 12 it is 2.4.
                if (movementController.gameObject.GetComponent<Animator>().HasState(0, Animator.StringToHash("movingSpeed")))
                {
                    movementController.gameObject.GetComponent<Animator>().SetFloat("movingSpeed", movementController.MovementSpeed / 5f);
                }

                // Facing follows the input. Direction 0 leaves the facing unchanged.
                if (movementController.Player.IsFacingRight && movementController.Direction < 0)
                {
                    movementController.Player.IsFacingRight = false;
                }

                if (!movementController.Player.IsFacingRight && movementController.Direction > 0)
                {
                    movementController.Player.IsFacingRight = true;
                }
            }

            // This check runs apart from the block above. Being in the air clears the animator's
            // isMoving flag even while a direction key is held.
            if (!movementController.IsMoving || movementController.Player.IsGrounded == false)
            {
                movementController.gameObject.GetComponent<Animator>().SetBool("isMoving", false);
            }

            // With no input, horizontal motion stops at once and vertical velocity is kept; a
            // lunge or knock-back that took the controls keeps its motion.
            if (movementController.IsMoving == false && movementController.Player.CanMove)
            {
                movementController.PlayerRigidbody2D.velocity = new Vector2(0, movementController.PlayerRigidbody2D.velocity.y);
            }
        }

        /// <summary>
        /// Nothing happens on land. PlayerMovementController calls MoveDown only while the player
        /// is in water.
        /// </summary>
        public void MoveDown(PlayerMovementController movementController)
        {
        }
    }
}
