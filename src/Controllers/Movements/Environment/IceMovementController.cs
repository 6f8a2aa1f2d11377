/*
 * Ice movement, shared through one instance. Apply changes only the jump multiplier and drag, so
 * speed and gravity keep whatever values the previous environment set. Move drives the player like
 * land movement but never zeroes horizontal velocity when input stops, so the player keeps
 * sliding. It also does not switch animator layers.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class IceMovementController : IEnvironmentMovementController
    {
        /// <summary>
        /// One shared instance; the constructor is private.
        /// </summary>
        public static readonly IceMovementController Instance = new IceMovementController();

        private IceMovementController()
        {
        }

        public void Apply(PlayerMovementController movementController)
        {
            // Only these two values change. MovementSpeed, gravity and jump durations stay as the
            // previously active environment left them.
            movementController.JumpVelocityMultiplier = 50;
            movementController.PlayerRigidbody2D.drag = 0f;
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

                // This is the same small push per step as on land, scaled by fixedDeltaTime.
                movementController.PlayerRigidbody2D.AddForce(Vector2.right * movementController.Direction * movementController.MovementSpeed * Time.fixedDeltaTime);

                movementController.gameObject.GetComponent<Animator>().SetBool("isMoving", true);

                // The float is set unconditionally here, with no animator state check as in the
                // default controller.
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
                // Horizontal velocity is not reset, which is what gives the slide. This force is
                // not scaled by fixedDeltaTime. Direction is 0 when no key or both keys are held,
                // so the force is zero then. It is nonzero only with a key held while the player
                // is dead, or while CanMove is false and the player is airborne.
                movementController.PlayerRigidbody2D.AddForce(Vector2.right * movementController.Direction * movementController.MovementSpeed);
                movementController.gameObject.GetComponent<Animator>().SetBool("isMoving", false);
            }
        }

        /// <summary>
        /// Nothing happens on ice.
        /// </summary>
        public void MoveDown(PlayerMovementController movementController)
        {
        }
    }
}
