/*
 * A serializable pair of a name and a quantity. The constructor sets both, and both stay publicly
 * writable.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.SaveGameStructures
{
    [Serializable]
    public class CampSavedObject
    {
        public string Name;

        public int Qty;

        public CampSavedObject(string name, int qty)
        {
            Name = name;
            Qty = qty;
        }
    }
}
