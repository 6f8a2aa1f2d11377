/*
 * Adds the behaviour shared by enemies on top of the character base: detecting the player, taking
 * hits from player weapons, exploding, and removal once dead. Start copies the inspector Damage
 * into the data object and caches facing and components. Update runs the base update and then Die,
 * which checks the data object's IsDead flag every frame. Hits come through collisions or triggers
 * with objects tagged MountProjectile or PlayerWeapon; the damage is read from their weapon model,
 * and a blink runs when a blink effect is attached. DetectPlayer stores its result in
 * playerDetector, which subclasses read right after calling it.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Enums.Sounds;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies
{
    [RequireComponent (typeof (Rigidbody2D))]
    public class EnemyModel : BaseCharacterModel<CharacterMonster>
    {
        public Transform ColliderDetector;

        public int Damage;
        public LayerMask DetectLayerMask;

        protected Animator animator;

        /// <summary>
        /// Result of the latest DetectPlayer call; null when no collider on DetectLayerMask was
        /// within the radius.
        /// </summary>
        protected Collider2D playerDetector;

        public bool TurnFaceRight;

        private EffectBlinkController effects;

        private Collider2D enemyCollider2D;

        /// <summary>
        /// Set by the first Die call that finds the enemy dead, so its removal starts once.
        /// </summary>
        protected bool isDying;

        public void DetectPlayer (float radius)
        {
            // OverlapCircle returns a single collider, so when several are in range only one is
            // kept.
            playerDetector = Physics2D.OverlapCircle (transform.position, radius, DetectLayerMask);
        }

        /// <summary>
        /// Called every frame from Update, so an enemy is removed 0.1 seconds after IsDead becomes
        /// true; the destroy animation and the removal start once.
        /// </summary>
        public override void Die ()
        {
            if (DataObject.IsDead && !isDying)
            {
                isDying = true;
                EffectDestroyThingController.Instance.ShowDestroyAnimation (gameObject);
                Destroy (gameObject, .1f);
            }
        }

        /// <summary>
        /// Stops movement and sets the Explode trigger; it does not remove the enemy, and it needs
        /// the animator cached in Start.
        /// </summary>
        public virtual void Explode()
        {
            AudioSystem.PlaySound(SoundAction.a_generic_explosion_01);

            CanMove = false;
            animator.SetTrigger ("Explode");
        }

        public void Kill ()
        {
            // Removal follows on the next Update through Die.
            DataObject.IsDead = true;
        }

        public void TakeDamage (int damage)
        {
            AudioSystem.PlaySound(SoundAction.a_generic_hit_01);
            // Die picks up any resulting change to IsDead on the next Update.
            DataObject.TakeDamage (damage);

        }

        /// <summary>
        /// Both solid collisions and trigger overlaps lead to TakeHit, so a weapon deals damage
        /// whether or not its collider is a trigger.
        /// </summary>
        protected override void OnCollisionEnter2D (Collision2D collision2D)
        {
           if (collision2D.gameObject.tag == "MountProjectile" || collision2D.gameObject.tag == "PlayerWeapon")
            {
                TakeHit (collision2D.gameObject);
            }
        }

        protected void OnTriggerEnter2D (Collider2D collider2D)
        {
            if (collider2D.gameObject.tag == "MountProjectile" || collider2D.gameObject.tag == "PlayerWeapon")
            {
                TakeHit (collider2D.gameObject);
            }
        }

        private void TakeHit (GameObject weaponGameObject)
        {
            // An object with either tag but no weapon model deals no damage and causes no blink.
            BaseWeaponModel weaponModel = weaponGameObject.GetComponent <BaseWeaponModel>();

            if (weaponModel != null)
            {
                TakeDamage (weaponModel.AbstractWeaponDataObject.Damage);
                if (effects)
                {
                    // Blinks only when an EffectBlinkController was found on this object in Start.
                    StartCoroutine (effects.CharacterBlink ());
                }
            }
        }

        protected override void Start ()
        {
            base.Start ();
            // Replaces the data object's damage with the inspector value.
            DataObject.Damage = Damage;
            IsFacingRight = TurnFaceRight;
            enemyCollider2D = gameObject.GetComponent <Collider2D>();
            effects = gameObject.GetComponent <EffectBlinkController>();

            animator = GetComponent <Animator>();
        }

        protected override void Update ()
        {
            base.Update ();
            Die ();
        }
    }
}
