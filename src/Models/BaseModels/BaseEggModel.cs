/*
 * Pickup that puts the player on a mount. When a PlayerModel enters the trigger, the player object
 * is deactivated and MauntGameObject is spawned at its position with the player's parent, the
 * player's layer and this egg's sorting layer. The camera then follows the mount, and the session
 * records it as the current mount and as a collected item. The weapon manager switches to the
 * mount weapon, and the GUI tracks the mount's health before the egg destroys itself.
 */
using System;

using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.BaseModels
{
    /// <summary>
    /// Abstract egg class
    /// </summary>
    [Serializable]
    public abstract class BaseEggModel<TDataObject> : MonoBehaviour
        where TDataObject : BaseEgg
    {
        [HideInInspector]
        public TDataObject DataObject;

        public GameObject MauntGameObject;

        #region Mono Events

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var player = collision.gameObject.GetComponent<PlayerModel>();
            if (!player)
                return;

            collision.gameObject.SetActive(false);

            var mount =
                Instantiate(this.MauntGameObject, collision.transform.position, Quaternion.identity) as GameObject;

            GameSessionModel.PlayerModel.IsRidingMount = true;

            // Sharing the player's parent keeps the mount at the player's place in the hierarchy.
            mount.transform.SetParent(player.transform.parent);

            mount.layer = collision.gameObject.layer;

            mount.GetComponent<Renderer>().sortingLayerName =
                this.gameObject.GetComponent<Renderer>().sortingLayerName;

            UnityEngine.Camera.main.GetComponent<CameraMovementController>().Target = mount.transform;

            GameSessionModel.MountModel = mount.GetComponent<MountModel>();

            WeaponManager.Instance.SetMountWeapon();

            //UI Update
            EffectPickUpItemController.Instance.ShowPickUpAnimation(this.gameObject);
            // These UI calls read GameSessionModel.MountModel, so it must be assigned above first.
            GameSessionModel.CollectItem(GameSessionModel.MountModel);
            PlayerGUIController.Instance.Player = GameSessionModel.MountModel;
            PlayerGUIController.Instance.SetHealthBarStyle();
            AudioSystem.PlaySound(SoundAction.d_generic_pickup_01);

            Destroy(this.gameObject);
        }

        #endregion
    }
}
