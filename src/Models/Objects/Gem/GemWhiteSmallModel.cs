/*
 * Adds no members; all behavior comes from BaseGemModel over GemWhiteSmall.
 */
using Assets.BelnoFen.Scripts.DataObjects.GemObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Gem
{
	public class GemWhiteSmallModel : BaseGemModel<GemWhiteSmall>
	{
	}
}
