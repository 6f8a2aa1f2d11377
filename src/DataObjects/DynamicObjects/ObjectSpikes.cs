/*
 * A data object whose constructor only sets its Name to "Spikes".
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.DynamicObjects
{
    public class ObjectSpikes : BaseObject
    {
        public ObjectSpikes()
        {
            Name = "Spikes";
        }
    }
}
