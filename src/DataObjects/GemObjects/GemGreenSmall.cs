/*
 * Gem data named "Green Small Gem" with a value of 1, both set in the constructor.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemGreenSmall : BaseGem
    {
        public GemGreenSmall()
        {
            Name = "Green Small Gem";
            GemValue = 1;
        }
    }
}
