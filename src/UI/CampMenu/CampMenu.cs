/*
 * Builds the camp screen where the player picks one weapon and one mount before entering a level,
 * then spends them from the saved inventory. Start fills two grids with one control per item and
 * keeps an item-to-control dictionary for each grid. It also puts a no-mount placeholder first
 * among the mounts. Clicks go through ProcessIconSelection, which deselects every other control in
 * that grid, and the handlers copy the choice into HolderWeapon or HolderMount. The start button
 * reads both holders, takes the weapon and then the mount, saves, and loads the current session
 * scene. The return button or the Jump_C key goes back to the map.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.Extensions;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Extensions;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI.Controls;
using JetBrains.Annotations;
using UnityEngine;
using Localizer = Assets.BelnoFen.Scripts.Helpers.Localizer;

namespace Assets.BelnoFen.Scripts.UI.CampMenu
{
    public class CampMenu : MonoBehaviour
    {
        /// <summary>
        /// Hold the current picks; ButtonStartClickHandler reads their SelectedItem to decide what
        /// is taken into the level.
        /// </summary>
        public HolderMount HolderMount;
        public HolderWeapon HolderWeapon;

        public Transform MountsGridControl;

        /// <summary>
        /// The display sprite goes on the placeholder's SpriteRenderer, while the icon sprite is
        /// shown in the grid whether or not the placeholder counts as available.
        /// </summary>
        public Sprite NoMountDisplaySprite;
        public Sprite NoMountIconSprite;

        /// <summary>
        /// Instantiated once per item by AddIconControl and parented under the matching grid.
        /// </summary>
        public CampItemControl PrefabCampItemControl;
        public Transform WeaponsGridControl;

        /// <summary>
        /// Maps each item to its grid control; click handlers receive the item and look its control
        /// up here, and Start reads the first entry as the initial pick.
        /// </summary>
        private readonly IDictionary<ICampItem, CampItemControl> dictionaryMountsIcons =
            new Dictionary<ICampItem, CampItemControl>();

        private readonly IDictionary<ICampItem, CampItemControl> dictionaryWeaponsIcons =
            new Dictionary<ICampItem, CampItemControl>();

        // Use this for initialization
        [UsedImplicitly]
        private void Start()
        {
            // Placeholder for riding no mount; its Self is null, so it counts as unlimited and
            // TakeMountToLevel does nothing with it.
            var dummyMount = new GameObject("dummy camp item").AddComponent<DummyCampItem>()
                                                              .Setup(this.NoMountIconSprite,
                                                                     this.NoMountDisplaySprite);

            this.WeaponsGridControl.Clear();
            var allWeapons = WeaponManager.GetAllPlayerWeapons();
            // Icons are added in the reverse of the order GetAllPlayerWeapons returns.
            System.Array.Reverse(allWeapons);
            foreach (var weapon in allWeapons)
            {
                this.AddIconControl(weapon, this.WeaponsGridControl, this.dictionaryWeaponsIcons,
                                    this.ItemWeaponClickHandler);
            }

            this.MountsGridControl.Clear();
            // The placeholder is added before the loaded mounts, so SetParent makes it the first
            // child of the grid.
            this.AddIconControl(dummyMount, this.MountsGridControl,
                                this.dictionaryMountsIcons, this.ItemMountClickHandler);
            // Every MountModel under Resources/Prefabs/Mounts gets an icon, including ones with a
            // saved count of zero, which show the not-available sprite.
            foreach (
                var mount in Resources.LoadAll<MountModel>("Prefabs/Mounts"))
            {
                this.AddIconControl(mount, this.MountsGridControl,
                                    this.dictionaryMountsIcons,
                                    this.ItemMountClickHandler);
            }

            // Both holders start on the first entry their dictionary enumerates; First() throws on
            // an empty dictionary, so at least one player weapon is needed, while the mounts
            // always contain the placeholder.
            this.HolderMount.SelectedItem = this.dictionaryMountsIcons.First()
                                                .Key;
            this.HolderWeapon.SelectedItem = this.dictionaryWeaponsIcons.First()
                                                 .Key;

            DinocideMusicManager.Instance.PlayMusicById(MusicId.Camp);
            // Input focus starts on the first weapon control.
            FocusManager.Focus(this.dictionaryWeaponsIcons.First()
                                   .Value.gameObject);
        }

        // Update is called once per frame
        [UsedImplicitly]
        private void Update()
        {
            // Jump_C leaves the same way as the return button: UnpauseGame is called before the
            // Map scene is loaded.
            if (GameInput.IsGameKeyDown(GameKey.Jump_C))
            {
                PauseManager.UnpauseGame();
                Application.LoadLevel("Map");
            }
        }

        public void ButtonReturnClickHandler()
        {
            PauseManager.UnpauseGame();
            Application.LoadLevel("Map");
        }

        public void ButtonStartClickHandler()
        {
            var weapon = this.HolderWeapon.SelectedItem;
            var mount = this.HolderMount.SelectedItem;

            // The placeholder mount is a real object, so a null here means the holder has nothing
            // selected at all.
            if ((weapon == null) || (mount == null))
            {
                Controls.AtomicMessagebox.ShowMessage(Localizer.Get(UILocalizationKeys.CampMenu_Messagebox_PleaseSelect));
                return;
            }

            // The weapon is taken before the mount, and both run before Save, so the reduced
            // counts are what gets written.
            this.TakeWeaponToLevel(weapon);
            this.TakeMountToLevel(mount);

            SaveGameUtility.Save();
            Application.LoadLevel(GameSessionModel.CurrentSceneId);
        }

        private void TakeMountToLevel(ICampItem mount)
        {
            // Only real mounts are spent; the placeholder has a null Self and leaves CampMount and
            // the saved counts untouched.
            if (mount.Self != null)
            {
                GameSessionModel.CampMount = mount.Self.gameObject;
                var amount =
                    SaveGameDataContainer.Mounts[
                        mount.Self.GetComponent<MountModel>()
                             .DataObject.Name];
                // A stored count of 0 returns before any decrement or CollectItem, so nothing is
                // spent from the inventory.
                if (amount == 0)
                {
                    return;
                }
                else
                {
                    amount--;
                }

                // Example: a stored count of 3 is written back as 2; a stored -1 becomes -2 and is
                // clamped to 0.
                SaveGameDataContainer.Mounts[
                    mount.Self.GetComponent<MountModel>()
                         .DataObject.Name] = amount < 0 ? 0 : amount;

                GameSessionModel.CollectItem(mount);
            }
        }

        private void TakeWeaponToLevel(ICampItem weapon)
        {
            // Stones are skipped as a whole, so they never set CampWeapon, never lose count and
            // are never collected.
            if ((weapon.Self != null) &&
                (weapon.Self.GetComponent<BaseWeaponModel>()
                       .AbstractWeaponDataObject.Name != "Stone"))
            {
                // Never remove the stones.
                GameSessionModel.CampWeapon = weapon.Self.gameObject;
                var amount =
                    SaveGameDataContainer.Weapons[
                        weapon.Self.GetComponent<BaseWeaponModel>()
                              .AbstractWeaponDataObject.Name];
                // As with mounts, a count of 0 ends here with no decrement and no CollectItem.
                if (amount == 0)
                {
                    return;
                }
                else
                {
                    amount--;
                }

                SaveGameDataContainer.Weapons[
                    weapon.Self.GetComponent<BaseWeaponModel>()
                          .AbstractWeaponDataObject.Name] = amount < 0 ? 0 : amount;

                GameSessionModel.CollectItem(weapon);
            }
        }

        private void AddIconControl([NotNull] ICampItem campItem,
                                    [NotNull] Transform parent,
                                    [NotNull] IDictionary<ICampItem, CampItemControl> dictionary,
                                    System.Action<ICampItem> controlClickHandler)
        {
            // && binds tighter than ||, so an item counts as a dummy when it has no Self or when
            // its Self is named o_weapon_stone.
            var isDummyItem = campItem.Self != null && campItem.Self.name == "o_weapon_stone" ||
                              campItem.Self == null;

            // A count of 0 or less picks the not-available sprite.
            var count = this.GetItemCount(campItem);
            var sprite = count <= 0 ? campItem.GetItemCampNotAvailableSprite() : campItem.GetItemCampAvailableSprite();

            var itemControl = Object.Instantiate(this.PrefabCampItemControl);
            itemControl.SetItem(campItem, sprite, isDummyItem, count);
            itemControl.OnClick += controlClickHandler;
            // Indexer assignment, so a repeated item replaces the earlier dictionary entry instead
            // of throwing.
            dictionary[campItem] = itemControl;

            // Add to parent
            var controlTransform = itemControl.transform;
            // SetParent keeps the world transform by default, which can change the local scale, so
            // scale is reset to one afterwards.
            controlTransform.SetParent(parent);
            controlTransform.localScale = Vector3.one;
        }

        /// <summary>
        /// Counts come from the saved inventory keyed by data name; a Self with neither model
        /// component yields 0, and if both are present the mount count wins because it is read
        /// last.
        /// </summary>
        private int GetItemCount(ICampItem item)
        {
            var amount = 0;
            if (item.Self == null)
            {
                // An unlimited count, used for the dummy mount and for stones.
                return CampItemControl.UnlimitedCount;
            }

            var mount = item.Self.GetComponent<MountModel>();
            var weapon = item.Self.GetComponent<BaseWeaponModel>();

            if (weapon != null)
            {
                if (weapon.AbstractWeaponDataObject.Name == "Stone") // "stone" is always free to take
                {
                    return CampItemControl.UnlimitedCount;
                }

                amount =
                    SaveGameDataContainer.Weapons.Find(
                        weapon.AbstractWeaponDataObject.Name);
            }

            if (mount != null)
            {
                amount =
                    SaveGameDataContainer.Mounts.Find(
                        mount.DataObject.Name);
            }

            return amount;
        }

        /// <summary>
        /// Handler for when user clicks on mount display icon
        /// </summary>
        /// <param name="item">The clicked mount</param>
        private void ItemMountClickHandler(ICampItem item)
        {
            // The controls are updated first so that IsSelected can be read back below to decide
            // the holder's value.
            this.ProcessIconSelection(item, this.dictionaryMountsIcons);
            // Clicking an unavailable item leaves the selection unchanged.
            this.HolderMount.SelectedItem = this.dictionaryMountsIcons[item]
                                                .IsSelected
                                                    ? item
                                                    : this.HolderMount.SelectedItem;
        }

        /// <summary>
        /// Handler for when user clicks on weapon display icon
        /// </summary>
        /// <param name="item">The clicked weapon</param>
        private void ItemWeaponClickHandler(ICampItem item)
        {
            // Works like the mount handler: a click on an available item selects it and makes it
            // HolderWeapon's pick.
            this.ProcessIconSelection(item, this.dictionaryWeaponsIcons);
            this.HolderWeapon.SelectedItem = this.dictionaryWeaponsIcons[item]
                                                 .IsSelected
                                                     ? item
                                                     : this.HolderWeapon.SelectedItem;
        }

        /// <summary>
        /// Helper method for selecting item in corresponding lists
        /// </summary>
        private void ProcessIconSelection(ICampItem item,
                                          IDictionary<ICampItem, CampItemControl> dictionary)
        {
            // The indexer throws KeyNotFoundException if the item has no control in this grid.
            var itemControl = dictionary[item];
            if (!itemControl.IsAvailable)
            {
                // this item is not available - cannot be selected
                return;
            }

            // Every other control in the grid is deselected by reference comparison, leaving the
            // clicked control as the only selected one there.
            foreach (var entry in dictionary)
            {
                if (!ReferenceEquals(entry.Key, item))
                {
                    entry.Value.IsSelected = false;
                }
            }

            itemControl.IsSelected = true;
        }
    }
}
