/*
 * Holds the state of one play session in static fields: the current scene and save slot, the
 * player and mount models, and camp items picked up during a level. CollectItem and RemoveItem
 * keep per-name counts in TempWeapons and TempMounts. AddItemsToCamp merges these counts into
 * SaveGameDataContainer and empties them, while ClearCampItems discards them without merging.
 */
namespace Assets.BelnoFen.Scripts.UI
{
    using Assets.BelnoFen.GameEngine.Common.Extensions;
    using Assets.BelnoFen.Scripts.DataObjects;
    using Assets.BelnoFen.Scripts.Interfaces;
    using Assets.BelnoFen.Scripts.Models;
    using Assets.BelnoFen.Scripts.Models.Player;
    using Assets.BelnoFen.Scripts.Models.Player.Mounts;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Модель игровой сессии.
    /// </summary>
    public static class GameSessionModel
    {
        public static Dictionary<string, int> TempMounts = new Dictionary<string, int>();

        public static Dictionary<string, int> TempWeapons = new Dictionary<string, int>();

        public static string CurrentSceneId;

        public static int GameSlotId;

        public static GameObject CampWeapon;

        public static GameObject CampMount;

        public static MountModel MountModel { get; set; }

        public static PlayerModel PlayerModel { get; set; }

        public static void CollectItem(ICampItem item)
        {
            if (item == null || item.Self == null)
            {
                return;
            }

            // An object may carry both components, and in that case it is counted both as a weapon
            // and as a mount.
            var weapon = item.Self.GetComponent<BaseWeaponModel>();
            var mount = item.Self.GetComponent<MountModel>();
            if (weapon != null)
            {
                // Counts are keyed by the data object name, so two items with the same name share
                // one entry; the first pickup adds 1 and later ones increment it.
                if (TempWeapons.ContainsKey(weapon.AbstractWeaponDataObject.Name))
                {
                    TempWeapons[weapon.AbstractWeaponDataObject.Name]++;
                }
                else
                {
                    TempWeapons.Add(weapon.AbstractWeaponDataObject.Name, 1);
                }
            }

            if (mount != null)
            {
                if (TempMounts.ContainsKey(mount.DataObject.Name))
                {
                    TempMounts[mount.DataObject.Name]++;
                }
                else
                {
                    TempMounts.Add(mount.DataObject.Name, 1);
                }
            }
        }

        public static void RemoveItem(ICampItem item)
        {
            if (item == null || item.Self == null)
            {
                return;
            }

            var weapon = item.Self.GetComponent<BaseWeaponModel>();
            var mount = item.Self.GetComponent<MountModel>();
            if (weapon != null)
            {
                // Names that were never collected are ignored, and a count stops at zero; its key
                // stays in the dictionary with value 0.
                if (TempWeapons.ContainsKey(weapon.AbstractWeaponDataObject.Name))
                {
                    TempWeapons[weapon.AbstractWeaponDataObject.Name]--;
                    if (TempWeapons[weapon.AbstractWeaponDataObject.Name] < 0)
                    {
                        TempWeapons[weapon.AbstractWeaponDataObject.Name] = 0;
                    }
                }
            }

            if (mount != null)
            {
                if (TempMounts.ContainsKey(mount.DataObject.Name))
                {
                    TempMounts[mount.DataObject.Name]--;
                    if (TempMounts[mount.DataObject.Name] < 0)
                    {
                        TempMounts[mount.DataObject.Name] = 0;
                    }
                }
            }
        }

        public static void AddItemsToCamp()
        {
            // The old dictionaries are kept in locals because the container properties are
            // replaced below with newly built ones.
            Dictionary<string, int> savedWeapons = SaveGameDataContainer.Weapons;
            Dictionary<string, int> savedMounts = SaveGameDataContainer.Mounts;

            // Distinct is needed because a name present in both dictionaries would otherwise reach
            // ToDictionary twice, and ToDictionary throws on duplicate keys.
            IEnumerable<string> weaponNames = savedWeapons.Keys.Concat(TempWeapons.Keys).Distinct();

            // Each count is the temp value plus the saved value; for example, saved Axe 2 and temp
            // Axe 1 give Axe 3.
            SaveGameDataContainer.Weapons = weaponNames.ToDictionary(
                key => key,
                key =>
                    TempWeapons.Find(key)
                    + savedWeapons.Find(key));

            IEnumerable<string> mountNames = savedMounts.Keys.Concat(TempMounts.Keys).Distinct();
            SaveGameDataContainer.Mounts = mountNames.ToDictionary(
                key => key,
                key =>
                    TempMounts.Find(key)
                    + savedMounts.Find(key));

            // Clearing after the merge keeps a later call from adding the same pickups twice.
            TempWeapons.Clear();
            TempMounts.Clear();
        }

        public static void ClearCampItems()
        {
            CampMount = null;
            CampWeapon = null;
            TempWeapons.Clear();
            TempMounts.Clear();
        }
    }
}
