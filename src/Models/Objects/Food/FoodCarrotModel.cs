/*
 * Binds the carrot data object to the shared food model base.
 */
using Assets.BelnoFen.Scripts.DataObjects.FoodObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Food
{
    public class FoodCarrotModel :BaseFoodModel<ObjectFoodCarrot>
    {
    }
}
