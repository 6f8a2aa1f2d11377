/*
 * Binds the apple data object to the shared food model base.
 */
using Assets.BelnoFen.Scripts.DataObjects.FoodObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Food
{
    public class FoodAppleModel : BaseFoodModel<ObjectFoodApple>
    {
    }
}
