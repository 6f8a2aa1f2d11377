/*
 * Food data named "Meat" whose constructor sets a satiety value of 100.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.FoodObjects
{
    [Serializable]
    public class ObjectFoodMeat : BaseFood
    {
        public ObjectFoodMeat()
        {
            Name = "Meat";
            SatietyValue = 100f;
        }
    }
}
