/*
 * Egg data object whose constructor sets only its Name, to "Purple Egg".
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EggObjects
{
    [Serializable]
    public class ObjectEggPurple : BaseEgg
    {
        public ObjectEggPurple()
        {
            Name = "Purple Egg";
        }
    }
}
