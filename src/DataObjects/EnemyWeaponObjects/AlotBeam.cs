/*
 * Weapon data named "Alot Beam". Its constructor sets 20 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects
{
    [Serializable]
    public class AlotBeam : BaseWeapon
    {
        public AlotBeam()
        {
            Name = "Alot Beam";

            Damage = 20;
            ProjectilesQty = 1;
        }
    }
}
