/*
 * Egg data object whose constructor sets only its Name, to "Red Egg".
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EggObjects
{
    [Serializable]
    public class ObjectEggRed : BaseEgg
    {
        public ObjectEggRed()
        {
            Name = "Red Egg";
        }
    }
}
