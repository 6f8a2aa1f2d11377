/*
 * Base for enemy weapons that hurt by touch: a collision with a PlayerModel applies the weapon
 * data's Damage and the player's hit effects. Fire does nothing, the icon and cached transform are
 * null, and the prefab name is the object's name. Start and Update are empty virtuals for
 * subclasses.
 */
using System;

using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

using Object = UnityEngine.Object;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    /// <summary>
    /// Abstract enemy weapon class
    /// </summary>
    public abstract class BaseEnemyWeaponModel<TDataObject> : BaseWeaponModel
        where TDataObject : BaseWeapon
    {
        [HideInInspector]
        public TDataObject DataObject;

        private GameObject playerGameObject;

        private PlayerModel playerModel;

        public override BaseWeapon AbstractWeaponDataObject
        {
            get { return this.DataObject; }
        }

        public override Sprite AbstractWeaponDataObjectIcon { get { return null; } }

        /// <summary>
        /// Callers of CachedTransform get null here, not this component's transform.
        /// </summary>
        public override Transform CachedTransform { get { return null; } }

        public override GameObject GameObject { get { return this.gameObject; } }

        public override string PrefabName { get { return this.name; } }

        #region Abstract methods

        public override void Fire(GameObject player, Transform weapon, bool facingRight)
        {
        }

        #endregion

        #region Mono Events

        protected virtual void OnCollisionEnter2D(Collision2D collision2D)
        {
            // Both fields are overwritten on every collision, including non-player ones, after
            // which playerModel holds null.
            this.playerGameObject = collision2D.gameObject;
            this.playerModel = this.playerGameObject.GetComponent<PlayerModel>();

            if (!this.playerModel)
                return;

            this.playerModel.DataObject.TakeDamage(this.DataObject.Damage);
            this.playerModel.EffectsByDamageTaken();
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        #endregion
    }
}
