/*
 * Weapon data named "Skeleton Hat". Its constructor sets 20 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects
{
    [Serializable]
    public class SkeletonHat : BaseWeapon
    {
        public SkeletonHat()
        {
            Name = "Skeleton Hat";

            Damage = 20;
            ProjectilesQty = 1;
        }
    }
}
