/*
 * Binds the spikes data object to the shared dynamic object model.
 */
using Assets.BelnoFen.Scripts.DataObjects.DynamicObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Dynamic
{
    public class SpikesModel : BaseDynamicObjectModel<ObjectSpikes>
    {
    }
}
