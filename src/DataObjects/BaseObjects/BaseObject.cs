/*
 * Serializable root data type that carries only a public Name.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseObject
    {
        public String Name;
    }
}
