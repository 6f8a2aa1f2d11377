/*
 * Weapon data named "Stone Axe". Its constructor sets 3 damage and 2 projectiles through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectWeaponAxe:BaseWeapon
    {
        public ObjectWeaponAxe()
        {
            Name = "Stone Axe";

            Damage = 3;
            ProjectilesQty = 2;
        }
    }
}
