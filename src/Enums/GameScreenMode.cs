namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>
    /// Values stay contiguous from 0: the switcher control walks every int between the smallest and largest value.
    /// </summary>
    public enum GameScreenMode
    {
        Fullscreen,

        Windowed
    }
}
