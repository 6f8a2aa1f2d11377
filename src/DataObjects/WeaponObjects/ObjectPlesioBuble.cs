/*
 * Weapon data named "Plesio Buble". Its constructor sets 5 damage and 1 projectile through the
 * change-only setters.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.WeaponObjects
{
    [Serializable]
    public class ObjectPlesioBuble : BaseWeapon
    {
        public ObjectPlesioBuble()
        {
            Name = "Plesio Buble";

            Damage = 5;
            ProjectilesQty = 1;
        }
    }
}
