/*
 * A data object whose constructor only sets its Name to "Camp Fire".
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.DynamicObjects
{
    public class ObjectCampFire : BaseObject
    {
        public ObjectCampFire()
        {
            Name = "Camp Fire";
        }
    }
}
