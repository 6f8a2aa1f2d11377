/*
 * Weapon data named "Stone". Its constructor sets 2 damage and 2 projectiles through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectWeaponStone : BaseWeapon
    {
        public ObjectWeaponStone()
        {
            Name = "Stone";

            Damage = 2;
            ProjectilesQty = 2;
        }
    }
}
