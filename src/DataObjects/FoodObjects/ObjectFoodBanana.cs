/*
 * Food data named "Banana" whose constructor sets its satiety value to 30.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.FoodObjects
{
    [Serializable]
    public class ObjectFoodBanana : BaseFood
    {
        public ObjectFoodBanana()
        {
            Name = "Banana";
            SatietyValue = 30f;
        }
    }
}
