/*
 * Player movement driver. Update catches jump key presses, and FixedUpdate runs horizontal
 * movement, then the jump or gravity, then diving. Horizontal movement and diving are handed to
 * the current IEnvironmentMovementController, which also sets the public tuning fields through
 * Apply. Rigidbody gravity is off; ProcessJump either writes a decaying jump speed into vertical
 * velocity or eases it toward GravityVelocity. FixedUpdate also switches to the underwater
 * controller whenever IsInWater is set, and back to the default one when it clears.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements.Environment;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements
{
    public class PlayerMovementController : MonoBehaviour
    {
        /// <summary>
        /// These defaults match DefaultMovementController.Apply. Whichever environment is active
        /// overwrites them.
        /// </summary>
        public float GravityLerpSpeed = 5;
        public float GravityVelocity = -50;
        public float JumpVelocityMultiplier = 45f;
        public float MaxJumpDuration = .35f;
        public float MinJumpDuration = .06f;
        public float MovementSpeed = 1;
        public bool UpdateEnabled = true;

        /// <summary>
        /// Copied from JumpVelocityMultiplier when the jump starts, so an environment change
        /// mid-jump does not change that jump.
        /// </summary>
        private float currentJumpVelocityMultiplier;
        private int direction;
        private IEnvironmentMovementController environmentMovementController;
        /// <summary>
        /// float.MaxValue means no jump is in progress, so both duration checks in ProcessJump
        /// fail.
        /// </summary>
        private float jumpCurrentDuration = float.MaxValue;
        private bool isInWater;
        private bool isJumpButtonPressed;
        private bool isMoving;
        private PlayerModel player;
        private Rigidbody2D playerRigidbody2D;

        public int Direction => direction;

        public IEnvironmentMovementController EnvironmentMovementController
        {
            get => environmentMovementController;
            set
            {
                // Null falls back to land movement.
                if (value == null)
                {
                    value = DefaultMovementController.Instance;
                }

                // Assigning the active controller again does nothing, so Apply does not re-run
                // every step.
                if (environmentMovementController == value)
                {
                    return;
                }

                environmentMovementController = value;
                environmentMovementController.Apply(this);
            }
        }

        public bool IsInWater
        {
            get => isInWater;
            set => isInWater = value;
        }

        public bool IsMoving
        {
            get => isMoving;
            set => isMoving = value;
        }

        public float JumpPowerMultiplier { get; set; }

        public PlayerModel Player
        {
            get => player;
            set => player = value;
        }

        public Rigidbody2D PlayerRigidbody2D
        {
            get => playerRigidbody2D;
            set
            {
                if (playerRigidbody2D == value)
                {
                    return;
                }

                playerRigidbody2D = value;
            }
        }

        public virtual void ProcessMove()
        {
            // Grounding is settled before Move runs, since Move reads IsGrounded.
            if (isInWater)
            {
                player.IsGrounded = true;
            }
            else
            {
                player.IsGrounded = IsCollideWithGround();
            }

            var isLeftPressed = GameInput.IsGameKeyHold(GameKey.Left);
            var isRightPressed = GameInput.IsGameKeyHold(GameKey.Right);
            // Left gives -1 and Right adds 1. For example, both held gives 0 and only Right gives
            // 1.
            direction = isLeftPressed ? -1 : 0;
            if (isRightPressed)
            {
                direction++;
            }

            // A dead player never counts as moving, even with a key held.
            isMoving = direction != 0 && !player.AbstractBaseCharacterModel.IsDead;
            environmentMovementController.Move(this);
        }

        public bool IsCollideWithGround()
        {
            // OverlapCircle returns null when nothing on the WhatIsGround layers overlaps, and
            // null converts to false.
            return Physics2D.OverlapCircle(player.GroundCheck.position, player.GroundRadius, player.WhatIsGround);
        }

        protected virtual void Awake()
        {
            // Gravity is applied by ProcessJump, so rigidbody gravity is zeroed here.
            playerRigidbody2D = gameObject.GetComponent<Rigidbody2D>();
            playerRigidbody2D.gravityScale = 0;

            player = gameObject.GetComponent<PlayerModel>();
            if (!player)
            {
                Debug.Log("Player prefab not found!");
                // Without a PlayerModel the editor is paused, because ProcessMove would fail on
                // the null player.
                Debug.Break();
            }

            // The field is set directly, skipping the setter, so Apply is not run on start and the
            // inspector values hold until the first environment switch.
            environmentMovementController = DefaultMovementController.Instance;
        }

        private float CalculateJumpPower(float time)
        {
            // Power starts at 1 for t = 0 and falls to about 0.73 at t = 0.2. It reaches 0 near t
            // = 0.34 and is slightly negative at 0.35.
            var y = 1 - Math.Log(50 * Math.Pow(time, 3.2) + 1) / 0.95;
            return (float)y;
        }

        private void FixedUpdate()
        {
            if (!UpdateEnabled)
            {
                return;
            }

            // Move runs before the jump, so a jump or gravity overwrites only the vertical
            // velocity that Move kept.
            ProcessMove();
            ProcessJump();

            var isDownPressed = GameInput.IsGameKeyHold(GameKey.Down);
            if (isDownPressed && isInWater)
            {
                environmentMovementController.MoveDown(this);
            }

            // This is assigned every step in water and once on leaving it, and the setter ignores
            // repeats, so Apply runs only when the water state flips. Any other environment
            // assigned on land stays until its surface gives the default back.
            if (isInWater || environmentMovementController == UnderwaterMovementController.Instance)
            {
                EnvironmentMovementController = isInWater ? (IEnvironmentMovementController)UnderwaterMovementController.Instance : DefaultMovementController.Instance;
            }
        }

        private void ProcessJump()
        {
            // A jump keeps rising while the key is held, or until MinJumpDuration even after
            // release, so a tap still lifts at least 0.06 s.
            if (isJumpButtonPressed || jumpCurrentDuration < MinJumpDuration)
            {
                var jumpPower = 0f;
                if (jumpCurrentDuration < MaxJumpDuration)
                {
                    // For example, a multiplier of 45 gives 45 at t = 0 and about 33 at t = 0.2.
                    jumpPower = currentJumpVelocityMultiplier * CalculateJumpPower(jumpCurrentDuration);
                    jumpCurrentDuration += Time.fixedDeltaTime;
                }
                else
                {
                    // Past MaxJumpDuration the jump ends. MaxValue also stops the MinJumpDuration
                    // check from restarting it.
                    jumpCurrentDuration = float.MaxValue;
                }

                if (jumpPower > 0)
                {
                    var playerVelocity = playerRigidbody2D.velocity;
                    playerVelocity.y = jumpPower;
                    playerRigidbody2D.velocity = playerVelocity;
                    // While the jump has positive power, gravity is skipped for this step.
                    return;
                }
            }

            var gravityOverTime = playerRigidbody2D.velocity;
            // With the defaults, the target is -50 in the air or -5 on the ground, and 10% of the
            // gap closes per 0.02 s step. For example, from 0 the velocity moves to -5 after one
            // step in the air.
            gravityOverTime.y = Mathf.Lerp(gravityOverTime.y, !player.IsGrounded ? GravityVelocity : GravityVelocity / 10, Time.fixedDeltaTime * GravityLerpSpeed);
            playerRigidbody2D.velocity = gravityOverTime;
        }

        private void Update()
        {
            if (!UpdateEnabled)
            {
                return;
            }

            // The key press is caught in Update so no press is missed between physics steps.
            // FixedUpdate then uses the values set here.
            if (GameInput.IsGameKeyDown(GameKey.Jump_C, true) && Player.CanJump && Player.IsGrounded)
            {
                AudioSystem.PlaySound(SoundAction.a_generic_jump_01);
                isJumpButtonPressed = true;
                jumpCurrentDuration = 0f;
                currentJumpVelocityMultiplier = JumpVelocityMultiplier;
                if (IsInWater)
                {
                    player.GetComponent<Animator>().SetTrigger("SwimmingUp");
                }
            }

            if (GameInput.IsGameKeyUp(GameKey.Jump_C))
            {
                // Release only stops the hold. The MinJumpDuration rule can still carry the jump
                // on.
                isJumpButtonPressed = false;
            }
        }
    }
}
