/*
 * Base for weapon components that are also camp items. Subclasses supply the weapon data, icon,
 * cached transform, game object, prefab name and firing. The base returns the two
 * inspector-assigned camp sprites.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public abstract class BaseWeaponModel : MonoBehaviour, ICampItem
    {
        public Sprite ItemCampAvailableSprite;
        public Sprite ItemCampNotAvailableSprite;

        public abstract BaseWeapon AbstractWeaponDataObject { get; }
        public abstract Sprite AbstractWeaponDataObjectIcon { get; }
        public abstract Transform CachedTransform { get; }
        /// <summary>
        /// Self is always this component's own object, while GameObject is whatever the subclass
        /// returns.
        /// </summary>
        public GameObject Self { get { return gameObject; } }
        public abstract GameObject GameObject { get; }
        public abstract string PrefabName { get; }

        public abstract void Fire(GameObject player, Transform weapon, bool facingRight);
        
        public Sprite GetItemCampAvailableSprite()
        {
            return ItemCampAvailableSprite;
        }

        public Sprite GetItemCampNotAvailableSprite()
        {
            return ItemCampNotAvailableSprite;
        }
    }
}
