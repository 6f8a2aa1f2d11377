/*
 * Adds no members; all behavior comes from BaseGemModel over GemGreenBig.
 */
using Assets.BelnoFen.Scripts.DataObjects.GemObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Gem
{
	public class GemGreenBigModel : BaseGemModel<GemGreenBig>
	{
	}
}
