/*
 * Weapon data named "Boomerang". Its constructor sets 4 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectWeaponBoomerang : BaseWeapon
    {
        public ObjectWeaponBoomerang()
        {
            Name = "Boomerang";

            Damage = 4;
            ProjectilesQty = 1;
        }
    }
}
