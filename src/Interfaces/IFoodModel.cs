/*
 * Contract for any model that exposes its BaseFood data object.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public interface IFoodModel
    {
        BaseFood AbstractFoodDataObject { get; }
    }
}
