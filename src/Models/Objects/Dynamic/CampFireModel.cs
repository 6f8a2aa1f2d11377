/*
 * Binds the campfire data object to the shared dynamic object model.
 */
using Assets.BelnoFen.Scripts.DataObjects.DynamicObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Dynamic
{
    public class CampFireModel : BaseDynamicObjectModel<ObjectCampFire>
    {
    }
}
