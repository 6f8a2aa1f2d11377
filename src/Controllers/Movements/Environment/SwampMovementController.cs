/*
 * Swamp movement, shared through one instance. Apply sets medium speed, jump and gravity values
 * and stops the player on entry. Move sets horizontal velocity from the input, turns the player
 * and updates the animator like quicksand. Every Move call also deals 1 damage and plays the
 * damage effects. Because Move runs once per physics step, the player loses health continuously
 * while this environment is active, whether or not they move.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class SwampMovementController : IEnvironmentMovementController
    {
        /// <summary>
        /// One shared instance; the constructor is private.
        /// </summary>
        public static readonly SwampMovementController Instance = new SwampMovementController();

        private SwampMovementController()
        {
        }

        public void Apply(PlayerMovementController movementController)
        {
            // These values sit between land and quicksand. The gravity target is -90 with 20% of
            // the gap closed per 0.02 s step, and walking is at speed 10.
            movementController.GravityLerpSpeed = 10;
            movementController.GravityVelocity = -90;
            movementController.JumpVelocityMultiplier = 30;
            movementController.MaxJumpDuration = .35f;
            movementController.MovementSpeed = 10;

            movementController.PlayerRigidbody2D.drag = 0;
            // Velocity from the previous surface is cancelled on entry.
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

                // At speed 10 this gives 2.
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
                movementController.gameObject.GetComponent<Animator>().SetBool("isMoving", false);
            }

            // The damage sits outside both branches, so it lands every physics step, whether the
            // player is moving or not. At a 0.02 s step that is 50 points per second.
            movementController.Player.DataObject.TakeDamage(1);
            movementController.Player.EffectsByDamageTaken();
        }

        public void MoveDown(PlayerMovementController movementController)
        {
        }
    }
}
