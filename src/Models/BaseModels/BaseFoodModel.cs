/*
 * Food pickup: when an object carrying an ICharacterPlayerModel enters its trigger, that character
 * eats the data object's SatietyValue. The pickup effect then plays and the food destroys itself.
 */
using System;

using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    /// <summary>
    /// Abstract food class
    /// </summary>
    [Serializable]
    public abstract class BaseFoodModel<TDataObject> : MonoBehaviour, IFoodModel
        where TDataObject : BaseFood
    {
        public TDataObject DataObject;

        #region IFoodModel Members

        /// <summary>
        /// Exposes the typed data as BaseFood, so code holding only IFoodModel can read it without
        /// knowing TDataObject.
        /// </summary>
        public BaseFood AbstractFoodDataObject
        {
            get { return this.DataObject; }
        }

        #endregion

        #region Mono Events

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            var playerModel = collider2D.gameObject.GetComponent<ICharacterPlayerModel>();
            // Other objects entering the trigger leave the food in place.
            if (playerModel != null)
            {
                playerModel.EatFood(this.DataObject.SatietyValue);
                EffectPickUpItemController.Instance.ShowPickUpAnimation(this.gameObject);
                Destroy(this.gameObject);
            }
        }

        #endregion
    }
}
