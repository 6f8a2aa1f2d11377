/*
 * Gem data named "Yellow Small Gem" with a value of 1, both set in the constructor.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemYellowSmall : BaseGem
    {
        public GemYellowSmall()
        {
            Name = "Yellow Small Gem";
            GemValue = 1;
        }
    }
}
