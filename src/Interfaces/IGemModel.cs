/*
 * Contract for any model that exposes its BaseGem data object.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public interface IGemModel
    {
        BaseGem AbstractGemDataObject { get; }
    }
}
