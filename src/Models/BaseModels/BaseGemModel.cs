/*
 * Gem pickup collected on a solid collision rather than a trigger: a colliding
 * ICharacterPlayerModel receives the data object's GemValue, then the pickup effect plays and the
 * gem is destroyed. AbstractGemDataObject exposes the data as BaseGem for IGemModel callers.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    public abstract class BaseGemModel<TDataObject> : MonoBehaviour, IGemModel
        where TDataObject : BaseGem
    {
        public TDataObject DataObject;

        #region IGemModel Members

        public BaseGem AbstractGemDataObject
        {
            get { return this.DataObject; }
        }

        #endregion

        #region Mono Events

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            var playerModel = collision2D.gameObject.GetComponent<ICharacterPlayerModel>();
            // Collisions with anything else leave the gem in place.
            if (playerModel != null)
            {
                playerModel.CollectGem(this.DataObject.GemValue);

                EffectPickUpItemController.Instance.ShowPickUpAnimation(this.gameObject);
                Destroy(this.gameObject);
            }
        }

        #endregion
    }
}
