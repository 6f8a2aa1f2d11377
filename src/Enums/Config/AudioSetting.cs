namespace Assets.BelnoFen.Scripts.Enums.Config
{
    /// <summary>
    /// These keys represent a setting key within our configuration file
    /// </summary>
    public enum AudioSetting
    {
        /// <summary>
        /// Implicit values 0 to 2 follow declaration order, so reordering changes any stored
        /// numeric key.
        /// </summary>
        VolumeMaster,

        VolumeSound,

        VolumeMusic
    }
}
