namespace Assets.BelnoFen.Scripts.Enums.Config
{
    /// <summary>
    /// These keys represent a setting key within our configuration file
    /// </summary>
    public enum VideoSetting
    {
        /// <summary>
        /// Implicit values 0 and 1 follow declaration order.
        /// </summary>
        ScreenMode,

        RenderMode,
    }
}
