/*
 * Gem data holding an integer value. Assigning the current value again leaves the field untouched.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseGem : BaseObject
    {
        private int gemValue;

        public int GemValue
        {
            get { return gemValue; }
            set
            {
                if (gemValue == value)
                {
                    return;
                }

                gemValue = value;
            }
        }
    }
}
