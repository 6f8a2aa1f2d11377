/*
 * A static store for game progress: a gem total, the completed levels list, the current node id, a
 * level-finished flag, and string-keyed integer maps for mounts and weapons. Reset puts every
 * field back to its initial value and replaces the collections with new empty ones. References
 * taken before a Reset still hold the old contents.
 */
using System.Collections.Generic;
using Assets.BelnoFen.Scripts.DataObjects.DynamicObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;

namespace Assets.BelnoFen.Scripts.DataObjects
{
    public static class SaveGameDataContainer
    {
        public static int Gems = 0;

        public static List<int> CompletedLevelsArray = new List<int>();
        public static int CurrentNodeId = 2;

        public static bool LevelIsFinished = false;

        public static Dictionary<string, int> Mounts = new Dictionary<string, int>();

        public static Dictionary<string, int> Weapons = new Dictionary<string, int>();

        public static void Reset()
        {
            CompletedLevelsArray = new List<int>();

            CurrentNodeId = 2;
            Gems = 0;
            LevelIsFinished = false;

            Mounts = new Dictionary<string, int>();
            Weapons = new Dictionary<string, int>();
        }
    }
}
