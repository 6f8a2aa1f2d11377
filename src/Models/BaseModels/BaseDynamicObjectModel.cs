/*
 * Damages a player on contact: a collision with a PlayerModel stops its movement, applies Damage
 * through its data object and plays its hit effects. Non-player collisions, and objects whose
 * Damage is zero or negative, do nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseDynamicObjectModel<TDataObject> : MonoBehaviour, IDynamicObjectModel
        where TDataObject : BaseObject
    {
        public TDataObject DataObject;

        public float Damage;

        #region Mono Events

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            var player = collision2D.gameObject.GetComponent<PlayerModel>();
            if (player == null || this.Damage <= 0)
                return;

            player.CanMove = false;
            player.DataObject.TakeDamage(this.Damage);
            player.EffectsByDamageTaken();
        }

        #endregion
    }
}
