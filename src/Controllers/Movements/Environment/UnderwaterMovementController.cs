/*
 * Water movement. Apply sets slower swimming, low jumps and linear drag, and marks the player
 * grounded so a jump (a swim stroke) can start at any depth. Move reuses the land controller,
 * which shows the swimming animator layer while no ground is touched. MoveDown lets the player
 * dive while Down is held.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public class UnderwaterMovementController : IEnvironmentMovementController
    {
        public static readonly UnderwaterMovementController Instance = new UnderwaterMovementController();

        /// <summary>
        /// Linear drag of 1 slows all rigidbody motion in water. DefaultMovementController.Apply
        /// sets it back to 0 on leaving the water.
        /// </summary>
        private const float DragValue = 1f;

        public void Apply(PlayerMovementController movementController)
        {
            movementController.JumpVelocityMultiplier = 15f;
            movementController.MovementSpeed = 7;
            movementController.GravityVelocity = -50;
            // ProcessMove also forces IsGrounded to true every step while in water, so a jump is
            // always allowed there.
            movementController.Player.IsGrounded = true;

            movementController.PlayerRigidbody2D.drag = DragValue;
            movementController.gameObject.GetComponent<Animator>().SetLayerWeight(1, 1);
        }

        public void Move(PlayerMovementController movementController)
        {
            // The land logic picks the swimming animator layer whenever the player is off the
            // ground.
            DefaultMovementController.Instance.Move(movementController);
        }

        public void MoveDown(PlayerMovementController movementController)
        {
            // Each physics step with Down held lowers vertical velocity by 0.5. Over ten steps
            // that adds 5 units per second downward, before drag and the gravity easing act on it.
            movementController.PlayerRigidbody2D.velocity -= new Vector2(0f, 0.5f);
        }
    }
}
