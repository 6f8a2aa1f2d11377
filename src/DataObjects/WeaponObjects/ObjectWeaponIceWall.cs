/*
 * Weapon data named "Ice Wall". Its constructor sets 5 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectWeaponIceWall : BaseWeapon
    {
        public ObjectWeaponIceWall()
        {
            Name = "Ice Wall";

            Damage = 5;
            ProjectilesQty = 1;
        }
    }
}
