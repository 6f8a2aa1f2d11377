/*
 * Base component for characters backed by a BaseCharacter data object. It holds movement
 * permissions, facing, and ground and wall contact state, and it fills health to the maximum in
 * Awake. Each setter ignores a write of the current value. That guard matters for IsFacingRight,
 * whose scale flip must run once per real turn, and for IsGrounded, which records takeoff time
 * only when the character leaves the ground. Start caches the Rigidbody2D, and Update and the
 * collision hooks are empty virtuals for subclasses.
 */
using System;

using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    /// <summary>
    /// Abstract character players class
    /// </summary>
    [Serializable]
    public abstract class BaseCharacterModel<TDataObject> : MonoBehaviour
        where TDataObject : BaseCharacter
    {
        public TDataObject DataObject;

        public Transform GroundCheck;

        public LayerMask WhatIsGround;

        public float GroundRadius = 0.75f;

        protected Rigidbody2D PlayerRigidbody2D;

        private bool canJump = true;

        private bool canMove = true;

        private bool canAttack = true;

        private bool facingRight = true;

        private bool isGrounded;

        private bool isCollidingWall;

        /// <summary>
        /// Time.time of the last change from grounded to airborne; the IsGrounded setter writes it,
        /// and TakeOffTime lets other code overwrite it.
        /// </summary>
        private float takeOffTime;

        #region Properties

        public float TakeOffTime
        {
            get { return this.takeOffTime; }
            set { this.takeOffTime = value; }
        }

        public bool CanJump
        {
            get { return this.canJump; }
            set
            {
                if (this.canJump == value)
                    return;

                this.canJump = value;
            }
        }

        public bool CanMove
        {
            get { return this.canMove; }
            set
            {
                if (this.canMove == value)
                    return;

                this.canMove = value;
            }
        }

        public bool CanAttack
        {
            get { return this.canAttack; }
            set
            {
                if (this.canAttack == value)
                    return;

                this.canAttack = value;
            }
        }

        public bool IsFacingRight
        {
            get { return this.facingRight; }
            set
            {
                // Without this guard, assigning the same facing twice would flip the sprite into
                // the wrong direction.
                if (this.facingRight == value)
                    return;

                this.facingRight = value;
                var localScale = this.transform.localScale;
                // Negating x mirrors the object, for example scale (2,1,1) becomes (-2,1,1) when
                // the character turns left.
                localScale.x *= -1;
                this.transform.localScale = localScale;
            }
        }

        public bool IsGrounded
        {
            get { return this.isGrounded; }
            set
            {
                if (this.isGrounded == value)
                    return;

                this.isGrounded = value;
                if (!this.isGrounded)
                    this.takeOffTime = Time.time;
            }
        }

        public bool IsCollidingWall
        {
            // Wall contact reads true only while airborne; when grounded this returns false even
            // if the stored flag is still true.
            get { return !this.isGrounded && this.isCollidingWall; }
            set
            {
                if (this.isCollidingWall == value)
                    return;

                this.isCollidingWall = value;
            }
        }

        #endregion

        #region Abstract methods

        public virtual void Die()
        {
            this.DataObject.Health = 0;
        }

        #endregion

        #region Mono Events

        protected virtual void Awake()
        {
            // Subclasses overriding Awake need to call this base to keep the health reset.
            this.DataObject.Health = this.DataObject.HealthMax;
        }

        protected virtual void Start()
        {
            // PlayerRigidbody2D stays null until Start, so subclass code in Awake cannot use it.
            this.PlayerRigidbody2D = GetComponent<Rigidbody2D>();
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnCollisionEnter2D(Collision2D collision2D)
        {
        }

        protected virtual void OnCollisionExit2D(Collision2D collision2D)
        {
        }

        protected virtual void OnCollisionStay2D(Collision2D collision2D)
        {
        }

        #endregion

        #region Public Methods

        public void DownThoughPlatform(Collision2D collision2D)
        {
        }

        #endregion
    }
}
