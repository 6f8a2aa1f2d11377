namespace Assets.BelnoFen.Scripts.Enums.Config
{
    /// <summary>
    /// These keys represent a setting key within our configuration file
    /// </summary>
    public enum MiscSetting
    {
        Language,

        MinLogSeverity
    }
}
