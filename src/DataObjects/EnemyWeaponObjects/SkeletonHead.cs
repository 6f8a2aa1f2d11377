/*
 * Weapon data named "Skeleton Head". Its constructor sets 20 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects
{
    [Serializable]
    public class SkeletonHead : BaseWeapon
    {
        public SkeletonHead()
        {
            Name = "Skeleton Head";

            Damage = 20;
            ProjectilesQty = 1;
        }
    }
}
