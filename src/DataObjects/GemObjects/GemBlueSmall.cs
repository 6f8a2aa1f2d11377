/*
 * Gem data named "Blue Small Gem" with a value of 1, both set in the constructor.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemBlueSmall : BaseGem
    {
        public GemBlueSmall()
        {
            Name = "Blue Small Gem";
            GemValue = 1;
        }
    }
}
