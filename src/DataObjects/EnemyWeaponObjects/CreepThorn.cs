/*
 * Weapon data named "Creep Thorn". Its constructor sets 15 damage and 5 projectiles through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects
{
    [Serializable]
    public class CreepThorn : BaseWeapon
    {
        public CreepThorn()
        {
            Name = "Creep Thorn";

            Damage = 15;
            ProjectilesQty = 5;
        }
    }
}
