/*
 * Weapon data named "Tale Wave". Its constructor sets 6 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectWeaponTaleWave : BaseWeapon
    {
        public ObjectWeaponTaleWave()
        {
            Name = "Tale Wave";

            Damage = 6;
            ProjectilesQty = 1;
        }
    }
}
