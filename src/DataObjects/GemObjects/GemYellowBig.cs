/*
 * Gem data named "Yellow Big Gem" with a value of 3, both set in the constructor.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemYellowBig : BaseGem
    {
        public GemYellowBig()
        {
            Name = "Yellow Big Gem";
            GemValue = 3;
        }
    }
}
