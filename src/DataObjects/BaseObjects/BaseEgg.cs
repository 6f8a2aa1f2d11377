/*
 * A base type for egg objects that adds nothing to BaseObject.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseEgg : BaseObject
    {
    }
}
