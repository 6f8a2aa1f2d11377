/*
 * Relative data folder paths, each built at compile time by joining DataRootPath to a subfolder
 * name, so SoundsPath is "data/sounds/" with a trailing slash.
 */
using System;

namespace Assets.BelnoFen.Scripts.Helpers
{
    public static class VirtualDataPaths
    {
        public const String DataRootPath = "data/";

        public const String LanguagesPath = DataRootPath + "languages/";

        public const String MusicPath = DataRootPath + "music/";

        public const String OtherPath = DataRootPath + "other/";

        public const String SoundsPath = DataRootPath + "sounds/";
    }
}
