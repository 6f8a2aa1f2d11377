/*
 * Quicksand movement, shared through one instance. Apply sets slow walking, weak and short jumps,
 * and a strong, fast-acting pull downward, and it stops the player dead on entry. Move sets
 * horizontal velocity from the input like the other environments, turns the player and updates the
 * animator. When input stops it leaves horizontal velocity as it is. MinJumpDuration is not
 * changed here, so it keeps the previous environment's value.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class QuicksandMovementController : IEnvironmentMovementController
    {
        /// <summary>
        /// One shared instance; the constructor is private.
        /// </summary>
        public static readonly QuicksandMovementController Instance = new QuicksandMovementController();

        private QuicksandMovementController()
        {
        }

        public void Apply(PlayerMovementController movementController)
        {
            // ProcessJump eases vertical velocity toward GravityVelocity by fixedDeltaTime ×
            // GravityLerpSpeed each step. At a 0.02 s step that is 40% of the gap toward -150 in
            // the air, or toward -15 when grounded.
            movementController.GravityLerpSpeed = 20;
            movementController.GravityVelocity = -150;
            movementController.JumpVelocityMultiplier = 20;
            movementController.MaxJumpDuration = .2f;
            movementController.MovementSpeed = 5;

            movementController.PlayerRigidbody2D.drag = 0;
            // Momentum carried in from the previous surface is cancelled on entry.
            movementController.PlayerRigidbody2D.velocity = Vector2.zero;
        }

        public void Move(PlayerMovementController movementController)
        {
            if (movementController.IsMoving && movementController.Player.CanMove)
            {
                if (movementController.Player.IsCollidingWall)
                {
                    movementController.PlayerRigidbody2D.velocity = new Vector2((movementController.Player.IsFacingRight ? -1 : 1) * .1f, movementController.PlayerRigidbody2D.velocity.y);
                }
                else
                {
                    movementController.PlayerRigidbody2D.velocity = new Vector2(movementController.Direction * movementController.MovementSpeed, movementController.PlayerRigidbody2D.velocity.y);
                }

                movementController.PlayerRigidbody2D.AddForce(Vector2.right * movementController.Direction * movementController.MovementSpeed * Time.fixedDeltaTime);

                movementController.gameObject.GetComponent<Animator>().SetBool("isMoving", true);

                // At MovementSpeed 5 this gives 5 / 5 = 1, which plays the walk at its base rate.
                movementController.gameObject.GetComponent<Animator>().SetFloat("movingSpeed", movementController.MovementSpeed / 5f);

                if (movementController.Player.IsFacingRight && movementController.Direction < 0)
                {
                    movementController.Player.IsFacingRight = false;
                }

                if (!movementController.Player.IsFacingRight && movementController.Direction > 0)
                {
                    movementController.Player.IsFacingRight = true;
                }
            }
            else if (!movementController.IsMoving || movementController.Player.IsGrounded == false)
            {
                // Only the animator flag changes. Horizontal velocity is not zeroed when input
                // stops.
                movementController.gameObject.GetComponent<Animator>().SetBool("isMoving", false);
            }
        }

        public void MoveDown(PlayerMovementController movementController)
        {
        }
    }
}
