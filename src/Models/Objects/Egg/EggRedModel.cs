using Assets.BelnoFen.Scripts.DataObjects.EggObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Egg
{
    /// <summary>
    /// Binds the red egg data object to the egg base.
    /// </summary>
    public class EggRedModel : BaseEggModel<ObjectEggRed>
    {
    }
}
