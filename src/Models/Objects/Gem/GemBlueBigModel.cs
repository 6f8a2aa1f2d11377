/*
 * Binds the big blue gem data object to the gem base.
 */
using Assets.BelnoFen.Scripts.DataObjects.GemObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Gem
{
    public class GemBlueBigModel : BaseGemModel<GemBlueBig>
    {
    }
}
