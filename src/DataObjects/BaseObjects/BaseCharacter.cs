/*
 * Health state for a character, with change and death notifications. The Health setter clamps to
 * 0..healthMax and ignores unchanged values. It raises HealthChanged with the new value, and
 * raises Die when health reaches 0. TakeDamage and RestoreHealth go through that setter. HealthMax
 * and IsDead write the field directly and raise no events.
 */
using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseCharacter : BaseObject
    {
        /// <summary>
        /// Starts at 0, so IsDead is true until HealthMax is assigned a different value, which
        /// refills it. Assigning HealthMax the value it already holds returns early and leaves
        /// health at 0.
        /// </summary>
        private float health;

        [SerializeField]
        private float healthMax;

        private bool immortal;

        public event Action Die;

        public event Action<float> HealthChanged;

        public float Health
        {
            get { return health; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                if (value > healthMax)
                {
                    value = HealthMax;
                }

                // Example: with healthMax 100 and health 30, Health = -5 clamps to 0. That differs
                // from 30, so HealthChanged(0) is raised and then Die.
                if (health == value)
                {
                    return;
                }
                
                health = value;
                if (HealthChanged != null)
                {
                    OnHealthChanged();
                }

                if (health == 0)
                {
                    OnDie();
                }
            }
        }

        public float HealthMax
        {
            get { return healthMax; }
            set
            {
                if (healthMax == value)
                {
                    return;
                }

                healthMax = value;
                // Changing the maximum also sets health to the new maximum without raising
                // HealthChanged.
                health = value;
            }
        }

        public bool IsDead
        {
            get { return health == 0; }
            set
            {
                // True sets health to 0 directly, raising neither HealthChanged nor Die; false
                // leaves health as it is.
                if (value)
                {
                    health = 0;
                }
            }
        }

        /// <summary>
        /// Неуязвимость
        /// </summary>
        public bool Immortal
        {
            get { return immortal; }
            set
            {
                if (immortal == value)
                {
                    return;
                }

                immortal = value;
            }
        }

        public void RestoreHealth(float amount)
        {
            Health += amount;
        }

        public virtual void TakeDamage(float damage)
        {
            // Damage is ignored once the character is dead or while Immortal. A negative damage
            // value heals, still capped at healthMax.
            if (IsDead || Immortal)
            {
                return;
            }

            Health -= damage;
        }

        protected virtual void OnDie()
        {
            var handler = Die;
            if (handler != null)
            {
                handler();
            }
        }

        protected virtual void OnHealthChanged()
        {
            var handler = HealthChanged;
            if (handler != null)
            {
                handler(Health);
            }
        }
    }
}
