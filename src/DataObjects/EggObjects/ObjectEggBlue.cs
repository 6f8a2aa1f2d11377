/*
 * Egg data object whose constructor sets only its Name, to "Blue Egg".
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EggObjects
{
    [Serializable]
    public class ObjectEggBlue : BaseEgg
    {
        public ObjectEggBlue()
        {
            Name = "Blue Egg";
        }
    }
}
