/*
 * Food data carrying a satiety amount. The setter stores the value and skips the write when it is
 * unchanged.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseFood : BaseObject
    {
        private float satietyValue;

        public float SatietyValue
        {
            get { return satietyValue; }
            set
            {
                if (satietyValue == value)
                {
                    return;
                }

                satietyValue = value;
            }
        }
    }
}
