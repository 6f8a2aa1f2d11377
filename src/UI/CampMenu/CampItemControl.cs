using System;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.CampMenu
{
    /// <summary>
    /// Camp grid icon of a weapon or mount: its picture, its count in stock and a highlight while
    /// selected. A click on its button reports its item.
    /// </summary>
    public class CampItemControl : MonoBehaviour, IAtomicFocusableControl
    {
        /// <summary>
        /// The count CampMenu gives to items that are never used up; it is not shown.
        /// </summary>
        public const int UnlimitedCount = 999;

        public Button ButtonControl;

        public Text CountControl;

        public GameObject HighlightControl;

        public Image IconControl;

        private ICampItem item;

        private bool isSelected;

        public event Action<ICampItem> OnClick;

        /// <summary>
        /// Only items in stock can be selected.
        /// </summary>
        public bool IsAvailable { get; private set; }

        public bool IsFocused { get; set; }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;
                this.HighlightControl.SetActive(this.isSelected);
            }
        }

        public void SetItem(ICampItem item, Sprite sprite, bool isDummyItem, int count)
        {
            this.item = item;
            this.IconControl.sprite = sprite;

            this.CountControl.text = count.ToString();
            this.CountControl.enabled = !isDummyItem && count != UnlimitedCount;

            this.IsAvailable = count > 0;
        }

        private void Awake()
        {
            this.IsSelected = false;
            this.ButtonControl.onClick.AddListener(this.OnButtonClick);
        }

        private void OnButtonClick()
        {
            var handler = this.OnClick;
            if (handler != null)
            {
                handler(this.item);
            }
        }
    }
}
