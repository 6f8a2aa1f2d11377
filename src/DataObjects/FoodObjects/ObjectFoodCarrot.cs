/*
 * Food data named "Carrot" whose constructor sets its satiety value to 30.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.FoodObjects
{
    [Serializable]
    public class ObjectFoodCarrot : BaseFood
    {
        public ObjectFoodCarrot()
        {
            Name = "Carrot";
            SatietyValue = 30f;
        }
    }
}
