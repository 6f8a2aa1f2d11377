/*
 * Weapon data: an integer damage, a projectile count stored as a float, and an IsPicked flag. Each
 * setter writes only when the value changes and raises no notification.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseWeapon : BaseObject
    {
        private int damage;
        private float projectilesQty;
        private bool isPicked;

        public int Damage
        {
            get
            {
                return this.damage;
            }
            set
            {
                if (this.damage == value)
                {
                    return;
                }

                this.damage = value;
            }
        }

        public float ProjectilesQty
        {
            get { return projectilesQty; }
            set
            {
                if (projectilesQty == value)
                {
                    return;
                }

                projectilesQty = value;
            }
        }

        /// <summary>
        /// A flag of this name is what WeaponController checks before it schedules a weapon
        /// object's destruction.
        /// </summary>
        public bool IsPicked
        {
            get { return isPicked; }
            set
            {
                if (isPicked == value)
                {
                    return;
                }

                isPicked = value;
            }
        }
    }
}
