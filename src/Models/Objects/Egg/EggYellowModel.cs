/*
 * Binds the yellow egg data object to the shared egg model base.
 */
using Assets.BelnoFen.Scripts.DataObjects.EggObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Egg
{
    public class EggYellowModel : BaseEggModel<ObjectEggYellow>
    {
    }
}
