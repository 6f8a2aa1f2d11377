/*
 * Weapon data named "Arrow". Its constructor sets 2 damage and 3 projectiles through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectWeaponArrow: BaseWeapon
    {
        public ObjectWeaponArrow()
        {
            Name = "Arrow";

            Damage = 2;
            ProjectilesQty = 3;
        }
    }
}
