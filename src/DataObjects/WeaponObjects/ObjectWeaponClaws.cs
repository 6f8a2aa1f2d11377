/*
 * Weapon data named "Raptor Claws". Its constructor sets 8 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectWeaponClaws : BaseWeapon
    {
        public ObjectWeaponClaws()
        {
            Name = "Raptor Claws";

            Damage = 8;
            ProjectilesQty = 1;
        }
    }
}
