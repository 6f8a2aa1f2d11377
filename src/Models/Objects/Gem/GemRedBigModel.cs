/*
 * Adds no members; all behavior comes from BaseGemModel over GemRedBig.
 */
using Assets.BelnoFen.Scripts.DataObjects.GemObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Gem
{
	public class GemRedBigModel : BaseGemModel<GemRedBig>
	{
	}
}
