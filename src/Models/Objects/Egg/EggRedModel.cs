using Assets.BelnoFen.Scripts.DataObjects.EggObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Egg
{
    /// <summary>
    /// The red egg model uses ObjectEggGreen as its data object.
    /// </summary>
    public class EggRedModel : BaseEggModel<ObjectEggGreen>
    {
    }
}
