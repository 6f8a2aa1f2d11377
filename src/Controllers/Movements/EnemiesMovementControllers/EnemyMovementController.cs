/*
 * The base enemy mover. Each Update first looks for a collider in the fixed mask 256 within
 * PlayerDetectDistance, which wakes an enemy waiting for the player, and then calls the virtual
 * Move. Move checks the ground and turns at WhatIsLet obstacles or a missing ground. It then sets
 * the Moving animation and either walks toward the detected collider when FollowPlayer is set, or
 * patrols MovingDistance either side of the start position. Subclasses override Move or Update and
 * reuse the protected helpers; Start must run first, since it caches the Animator, EnemyModel and
 * Rigidbody2D.
 */
using Assets.BelnoFen.Scripts.Models.Enemies;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers
{
    public class EnemyMovementController : MonoBehaviour
    {
        /// <summary>
        /// Chooses SetTrigger in PlayAnimation, and is also passed to HasState as animator layer
        /// index 0.
        /// </summary>
        public const int TriggerState = 0;

        public const int BoolState = 1;

        public LayerMask WhatIsLet;

        [Header("Awake settings")]
        public bool WaitForPlayer;

        public bool FollowPlayer;

        [Header("Movement settings")]
        [Space(5)]
        public float Speed = 1.0f;

        public float MovingDistance = 1.0f;

        public float PlayerDetectDistance = 1.0f;

        /// <summary>
        /// Holds -1 or 1 and multiplies each step. Throughout this class IsFacingRight true goes
        /// with direction -1, and false with 1.
        /// </summary>
        protected int direction = -1;

        protected EnemyModel enemyModel;

        private Animator enemyAnimator;

        private Rigidbody2D enemyRigidbody2D;

        private bool isMoving;

        protected Collider2D playerDetector;

        private Collider2D letDetector;

        protected Vector3 startPosition;

        protected Vector3 Distance;

        /// <summary>
        /// Set only by AwakeEnemy, so DetectPlayer wakes the enemy at most once.
        /// </summary>
        private bool awaked;

        public int Direction
        {
            get { return this.direction; }
            set { this.direction = value; }
        }

        public Animator EnemyAnimator
        {
            get { return this.enemyAnimator; }
            set { this.enemyAnimator = value; }
        }

        public EnemyModel EnemyModel
        {
            get { return this.enemyModel; }
            set { this.enemyModel = value; }
        }

        public Rigidbody2D EnemyRigidbody2D
        {
            get { return this.enemyRigidbody2D; }
            set { this.enemyRigidbody2D = value; }
        }

        public bool IsMoving
        {
            get { return this.isMoving; }
            set { this.isMoving = value; }
        }

        public virtual void Move()
        {
            this.GroundCheck();
            if (!this.EnemyModel.CanMove)
            {
                this.IsMoving = false;
                this.StopAnimation("Moving");
                return;
            }

            this.DetectLet();
            this.PlayAnimation("Moving", BoolState);

            this.IsMoving = true;

            this.CalculateDistance();

            // When following, the enemy steps straight toward the detected collider at Speed units
            // per second. Otherwise Translate moves it along the normalized Distance in local
            // space.
            if (this.playerDetector != null && this.FollowPlayer)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, this.playerDetector.transform.position, this.Speed*Time.deltaTime);
            }
            else
            {
                this.transform.Translate(this.Distance * this.direction * this.Speed * Time.deltaTime);
            }
        }

        public void PlayAnimation(string name, int type = TriggerState)
        {
            // Only a name that is also a state on layer 0 gets its parameter set; for any other
            // name the call does nothing.
            if (this.enemyAnimator.HasState(TriggerState, Animator.StringToHash(name)))
            {
                if (type == TriggerState)
                {
                    this.enemyAnimator.SetTrigger(name);
                }

                if (type == BoolState)
                {
                    this.enemyAnimator.SetBool(name, true);
                }
            }
        }

        protected void CalculateDistance()
        {
            if (FollowPlayer && playerDetector)
            {
                Distance = transform.position - playerDetector.gameObject.transform.position;
                direction = (transform.position.x < playerDetector.gameObject.transform.position.x ? 1 : -1);
                EnemyModel.IsFacingRight = transform.position.x > playerDetector.gameObject.transform.position.x;
            }
            else
            {
                // The step points right; direction turns it at either end.
                Distance = Vector2.right;

                // With start x 10 and MovingDistance 1, x 11 or more faces right and sets
                // direction -1, so the enemy walks left. x 9 or less sets direction 1. Between the
                // two, the current direction is kept, and losing ground takes the first branch.
                if (this.transform.position.x >= this.startPosition.x + this.MovingDistance 
                    || !this.EnemyModel.IsGrounded)
                {
                    this.EnemyModel.IsFacingRight = true;
                    this.direction = -1;
                }
                else if (this.transform.position.x <= this.startPosition.x - this.MovingDistance 
                         || !this.EnemyModel.IsGrounded)
                {
                    this.EnemyModel.IsFacingRight = false;
                    this.direction = 1;
                }
            }

            // In the follow case this is the unit vector from the player to the enemy, though
            // Move's follow branch does not read it.
            Distance = Distance.normalized;
        }

        public void StopAnimation(string name)
        {
            if (this.enemyAnimator.HasState(TriggerState, Animator.StringToHash(name)))
            {
                this.enemyAnimator.SetBool(name, false);
            }
        }

        protected void DetectPlayer()
        {
            this.playerDetector = Physics2D.OverlapCircle(this.transform.position, this.PlayerDetectDistance, 256);
            if (this.playerDetector && this.EnemyModel.CanMove == false && !this.awaked)
            {
                this.AwakeEnemy();
            }
        }

        protected void DetectLet()
        {
            this.letDetector = Physics2D.OverlapCircle(
                this.EnemyModel.ColliderDetector.transform.position,
                0.5f,
                this.WhatIsLet);

            // The flip happens on every frame the circle overlaps an obstacle or the enemy is
            // airborne, not once per contact.
            if (this.letDetector || !this.EnemyModel.IsGrounded)
            {
                this.direction = -this.direction;
                this.EnemyModel.IsFacingRight = !this.EnemyModel.IsFacingRight;
            }
        }

        protected void GroundCheck()
        {
            this.EnemyModel.IsGrounded = Physics2D.OverlapCircle(
                this.EnemyModel.GroundCheck.position,
                this.EnemyModel.GroundRadius,
                this.EnemyModel.WhatIsGround);
        }

        protected void AwakeEnemy()
        {
            this.EnemyModel.CanMove = true;
            this.awaked = true;
        }

        protected virtual void Start()
        {
            this.startPosition = this.transform.position;
            
            this.enemyAnimator = this.GetComponent<Animator>();
            this.enemyModel = this.GetComponent<EnemyModel>();
            this.enemyRigidbody2D = this.GetComponent<Rigidbody2D>();

            this.direction = !this.EnemyModel.IsFacingRight ? 1 : -1;
            // An enemy set to WaitForPlayer stays still until DetectPlayer wakes it.
            this.EnemyModel.CanMove = !this.WaitForPlayer;
        }

        protected virtual void Update()
        {
            this.DetectPlayer();
            this.Move();
        }
    }
}
