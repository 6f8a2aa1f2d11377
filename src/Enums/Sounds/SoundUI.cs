namespace Assets.BelnoFen.Scripts.Enums.Sounds
{
    /// <summary>
    /// A sound enum definition.
    ///
    /// The XML loader will get mapped here when initializing the list of different sound resources.
    /// Whenever the ResourceManager is requested to play or stop a certain sound, it will be searched using these entries.
    /// </summary>
    public enum SoundUI
    {
        MenuItemFocused,

        MenuItemPressed,

        DialogShown,

        DialogButtonPositivePressed,

        DialogButtonNegativePressed,

        SliderMoved,

        ScrollMoved
    }
}
