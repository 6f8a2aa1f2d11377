/*
 * Gem data named "White Small Gem" with a value of 1, both set in the constructor.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemWhiteSmall: BaseGem
    {
        public GemWhiteSmall()
        {
            Name = "White Small Gem";
            GemValue = 1;
        }
    }
}
