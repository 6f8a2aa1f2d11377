namespace Assets.BelnoFen.Scripts.Interfaces
{
    /// <summary>
    /// Marker for the dynamic object models; it declares no members.
    /// </summary>
    public interface IDynamicObjectModel
    {
    }
}
