/*
 * Mount weapon that fires projectiles from the shooter's edge and caps how many are counted at
 * once. Fire spawns the weapon manager's MountWeaponGameObject beside the shooter's renderer
 * bounds, pushes it sideways with an impulse and counts it. At ProjectilesQty, Fire only turns off
 * mount attacks. ReduceProjectileCounter lowers the count when WeaponManager reports a destroyed
 * projectile and re-enables attacks at zero. Each subscription removes the handler first, so it is
 * registered once.
 */
using System;

using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

using Object = UnityEngine.Object;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseMountAttackModel<TDataObject> : BaseWeaponModel
        where TDataObject : BaseWeapon
    {
        public TDataObject DataObject;

        /// <summary>
        /// Used as an impulse, so the projectile's resulting speed also depends on its Rigidbody2D
        /// mass.
        /// </summary>
        public float projectileSpeed = 1;

        private bool isRightDirection = true;

        public float OffsetX;
        public float OffsetY;

        public Sprite WeaponIcon;

        protected MountModel mount;

        [SerializeField]
        protected int projectilesCounter;

        private Transform cachedTransform;

        public override BaseWeapon AbstractWeaponDataObject
        {
            get { return this.DataObject; }
        }

        public override Sprite AbstractWeaponDataObjectIcon { get { return this.WeaponIcon; } }

        public override Transform CachedTransform { get { return this.cachedTransform; } }

        public override GameObject GameObject { get { return this.gameObject; } }

        public MountModel Mount
        {
            get { return this.mount; }
            set
            {
                if (this.mount == value)
                    return;

                this.mount = value;
            }
        }

        public override string PrefabName { get { return this.name; } }

        public float ProjectileSpeed
        {
            get { return this.projectileSpeed; }
            set
            {
                if (this.projectileSpeed == value)
                    return;

                this.projectileSpeed = value;
            }
        }

        #region Abstract methods

        public override void Fire(GameObject player, Transform weapon, bool facingRight)
        {
            // With ProjectilesQty 3, three shots raise the counter to 3 and a fourth call returns
            // here without spawning.
            if (this.projectilesCounter >= this.AbstractWeaponDataObject.ProjectilesQty)
            {
                GameSessionModel.MountModel.CanAttack = false;
                return;
            }

            GameSessionModel.MountModel.CanAttack = true;

            float bulletOffset;
            if (facingRight)
                bulletOffset = player.GetComponent<Renderer>().bounds.max.x + 0.01f + this.OffsetX;
            else
                bulletOffset = player.GetComponent<Renderer>().bounds.min.x - 0.01f - this.OffsetX;

            var cloneBullet =
                Instantiate(
                    SceneSingleton<WeaponManager>.Instance.MountWeaponGameObject,
                    new Vector3(bulletOffset, player.transform.position.y + this.OffsetY),
                    Quaternion.identity) as GameObject;
            cloneBullet.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;
            var newScale = cloneBullet.transform.localScale;
            var bulletBody = cloneBullet.GetComponent<Rigidbody2D>();
            // Angular velocity is in degrees per second, so at 60 fps this gives about 30 × 0.0167
            // ≈ 0.5.
            bulletBody.angularVelocity = 30 * Time.deltaTime;

            // Non-kinematic with zero gravity, so the impulse carries the projectile in a straight
            // horizontal line.
            bulletBody.isKinematic = false;
            bulletBody.gravityScale = 0;

            if (facingRight)
            {
                cloneBullet.transform.localScale = newScale;
                bulletBody.AddForce(Vector2.right * this.ProjectileSpeed, ForceMode2D.Impulse);
            }
            else
            {
                newScale.x = -newScale.x;
                cloneBullet.transform.localScale = newScale;
                bulletBody.AddForce(-Vector2.right * this.ProjectileSpeed, ForceMode2D.Impulse);
            }

            this.projectilesCounter++;
        }

        #endregion

        #region Mono Events

        public void OnDisable()
        {
            // Skips unsubscribing when the scene's WeaponManager is missing or already destroyed.
            if (!SceneSingleton<WeaponManager>.Instance)
                return;

            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed -= this.ReduceProjectileCounter;
        }

        /// <summary>
        /// Subscribes again when a disabled weapon is enabled; Start removes this subscription
        /// before it adds its own, so a weapon is subscribed once.
        /// </summary>
        public void OnEnable()
        {
            if (!SceneSingleton<WeaponManager>.Instance)
                return;

            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed -= this.ReduceProjectileCounter;
            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed += this.ReduceProjectileCounter;
        }

        public virtual void ReduceProjectileCounter(GameObject projectile)
        {
            // Any destroyed projectile tagged MountProjectile lowers this counter, not only the
            // ones this weapon fired.
            if (projectile.tag != "MountProjectile")
                return;

            // The floor at zero keeps extra destroy events from driving the count negative, which
            // would let Fire exceed ProjectilesQty.
            if (this.projectilesCounter > 0)
                this.projectilesCounter--;

            if (this.projectilesCounter == 0)
            {
                GameSessionModel.MountModel.CanAttack = true;
            }
        }

        /// <summary>
        /// Subscribes in Start and OnEnable and unsubscribes in OnDisable.
        /// </summary>
        public virtual void Start()
        {
            // cachedTransform stays null until Start, so CachedTransform returns null before then.
            this.cachedTransform = this.transform;
            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed -= this.ReduceProjectileCounter;
            SceneSingleton<WeaponManager>.Instance.ProjectileDestroyed += this.ReduceProjectileCounter;
        }

        #endregion
    }
}
