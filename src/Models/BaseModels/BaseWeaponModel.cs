/*
 * Links a weapon's data object to its scene object and fires projectiles from the player. Fire
 * clones the weapon manager's current player weapon, sets up its physics and counts it. The count
 * drops when the manager raises ProjectileDestroyed for an object tagged PlayerWeapon. While the
 * count is at the data object's ProjectilesQty, Fire refuses and clears the player's CanAttack
 * flag. Start caches the transform and subscribes to the event, and OnEnable and OnDisable keep
 * that subscription in step with the component's enabled state.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    /// <summary>
    /// Generic over the data object type, so each weapon exposes a typed DataObject while the
    /// abstract base sees it as a BaseWeapon.
    /// </summary>
    public abstract class BaseWeaponModel<TDataObject> : Interfaces.BaseWeaponModel where TDataObject : BaseWeapon
    {
        [HideInInspector]
        public TDataObject DataObject;

        public bool RotateProjectile;

        public float ProjectilesSpeed = 1;

        public Sprite WeaponIcon;

        private Transform cachedTransform;

        /// <summary>
        /// Projectiles counted as live; Fire keeps it between 0 and ProjectilesQty, and any
        /// destroyed PlayerWeapon object lowers it, not only this weapon's own projectiles.
        /// </summary>
        protected int projectilesCounter;
        protected WeaponController weaponController;

        protected BaseWeaponModel()
        {
        }

        public override BaseWeapon AbstractWeaponDataObject
        {
            get { return DataObject; }
        }

        public override Sprite AbstractWeaponDataObjectIcon
        {
            get { return WeaponIcon; }
        }

        public override Transform CachedTransform
        {
            get { return cachedTransform; }
        }

        public override GameObject GameObject
        {
            get { return gameObject; }
        }

        public override string PrefabName
        {
            get { return name; }
        }

        public void OnDisable()
        {
            // Skips unsubscribing when no manager instance exists or it has already been
            // destroyed.
            if (WeaponManager.Instance)
            {
                WeaponManager.Instance.ProjectileDestroyed -= ReduceProjectileCounter;
            }
        }

        /// <summary>
        /// Subscribes again when a disabled weapon is enabled; Start removes this subscription
        /// before it adds its own, so a weapon is subscribed once.
        /// </summary>
        public void OnEnable()
        {
            if (WeaponManager.Instance)
            {
                WeaponManager.Instance.ProjectileDestroyed -= ReduceProjectileCounter;
                WeaponManager.Instance.ProjectileDestroyed += ReduceProjectileCounter;
            }
        }

        public void ReduceProjectileCounter(GameObject weapon)
        {
            // Only destroyed objects tagged PlayerWeapon free a slot.
            if (weapon.tag != "PlayerWeapon")
            {
                return;
            }

            // Stops the count from going below zero when more projectiles are destroyed than were
            // counted.
            if (projectilesCounter > 0)
            {
                projectilesCounter--;
            }
        }

        public void Start()
        {
            // CachedTransform returns null until Start has run.
            cachedTransform = transform;
            WeaponManager.Instance.ProjectileDestroyed -= ReduceProjectileCounter;
            WeaponManager.Instance.ProjectileDestroyed += ReduceProjectileCounter;
        }

        public override void Fire(GameObject player, Transform currentWeapon, bool isFacingRight)
        {
            // With ProjectilesQty 3 and three projectiles counted, the shot is refused; CanAttack
            // stays false until a later Fire call finds a free slot.
            if (projectilesCounter >= AbstractWeaponDataObject.ProjectilesQty)
            {
                GameSessionModel.PlayerModel.CanAttack = false;
                return;
            }

            GameSessionModel.PlayerModel.CanAttack = true;
            // Clones the manager's current player weapon at the player's position, which is not
            // necessarily this instance.
            Transform nextProjectile =
                Instantiate(WeaponManager.Instance.CurrentPlayerWeapon.CachedTransform, player.transform.position,
                            Quaternion.identity) as Transform;
            if (nextProjectile != null)
            {
                // Stops the projectile from hitting the player's own box and circle colliders.
                Physics2D.IgnoreCollision(nextProjectile.GetComponent<Collider2D>(),
                                          player.GetComponent<BoxCollider2D>());
                Physics2D.IgnoreCollision(nextProjectile.GetComponent<Collider2D>(),
                                          player.GetComponent<CircleCollider2D>());
                nextProjectile.gameObject.layer = 12;
                nextProjectile.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;

                weaponController = nextProjectile.GetComponent<WeaponController>();
                // A missing controller logs a message and pauses the editor, but Fire still
                // carries on.
                if (!weaponController)
                {
                    Debug.Log("No controller weapon script on prefab.");
                    Debug.Break();
                }

                Rigidbody2D projectileRigidBody = nextProjectile.GetComponent<Rigidbody2D>();
                Vector2 weaponScale = nextProjectile.transform.localScale;

                // Makes the clone a solid, gravity-driven body whatever the prefab's own settings
                // were.
                nextProjectile.GetComponent<Collider2D>().isTrigger = false;
                projectileRigidBody.isKinematic = false;
                projectileRigidBody.gravityScale = 1f;
                // Depends on frame time; at 60 fps this is 30 × 1/60 = 0.5 degrees per second.
                projectileRigidBody.angularVelocity = 30 * Time.deltaTime;

                // Direction sign, +1 facing right and -1 facing left; it also sets the direction
                // of the horizontal force below.
                float torque = isFacingRight ? 1 : -1;

                if (isFacingRight)
                {
                    nextProjectile.transform.localScale = weaponScale;
                    // Base velocity (1.5 × ProjectilesSpeed, 1) plus the player's horizontal
                    // velocity; with speed 2 and a player moving at 3 this gives (6, 1).
                    projectileRigidBody.velocity = new Vector2(1.5f * ProjectilesSpeed, 1f) +
                                                   new Vector2(player.GetComponent<Rigidbody2D>().velocity.x, 0);
                }
                else
                {
                    // Negates the x scale to mirror the sprite so it faces left.
                    weaponScale.x = -weaponScale.x;
                    nextProjectile.transform.localScale = weaponScale;
                    projectileRigidBody.velocity = new Vector2(-1.5f * ProjectilesSpeed, 1f) +
                                                   new Vector2(player.GetComponent<Rigidbody2D>().velocity.x, 0);
                }

                if (RotateProjectile)
                {
                    // Facing right at 60 fps, the torque impulse is 0.5 × -5 × 1 = -2.5.
                    projectileRigidBody.AddTorque(projectileRigidBody.angularVelocity * -5f * torque, ForceMode2D.Impulse);
                }

                // Adds an impulse of (direction × ProjectilesSpeed, 15) to the set velocity;
                // facing left with speed 2, that is (-2, 15).
                projectileRigidBody.AddForce(new Vector2(0f, 15f) + Vector2.right * torque * ProjectilesSpeed, ForceMode2D.Impulse);

                // The count only rises once a clone exists, so a failed Instantiate does not use a
                // slot.
                projectilesCounter++;
            }
        }
    }
}
