/*
 * Gem data named "Red Big Gem" with a value of 3, both set in the constructor.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemRedBig : BaseGem
    {
        public GemRedBig()
        {
            Name = "Red Big Gem";
            GemValue = 3;
        }
    }
}
