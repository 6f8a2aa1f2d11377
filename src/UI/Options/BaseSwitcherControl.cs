using System;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    /// <summary>
    /// This class is used as a base to create controls that switch between a given number of values.
    /// </summary>
    /// <typeparam name="TEnum">The enum type to use (must be convertible to int).</typeparam>
    public abstract class BaseSwitcherControl<TEnum> : BaseAtomicMenuControl where TEnum : struct
    {
        public Text ValueControl;

        private readonly int ValueMaximum;

        private readonly int ValueMinimum;

        private int selectionIndex;

        /// <summary>
        /// Instantiates the menu control and determines the required properties of the selection.
        /// </summary>
        protected BaseSwitcherControl()
        {
            // Get selection sets
            var values = EnumExtensions.GetValues<TEnum>().Select(v => Convert.ToInt32(v)).ToList();

            // Max and min index values sets
            ValueMinimum = values.Min();
            ValueMaximum = values.Max();
        }

        /// <summary>
        /// Gets the current selected value.
        /// </summary>
        public TEnum CurrentValue { get; private set; }

        /// <summary>
        /// Gets or sets the current selection index.
        /// </summary>
        public int SelectionIndex
        {
            get { return selectionIndex; }
            set
            {
                // Checked twice: once on the raw value and once after wrapping, so a wrap onto the
                // current index does not fire an update.
                if (selectionIndex == value)
                {
                    return;
                }

                // Cycle selection
                if (value < ValueMinimum)
                {
                    value = ValueMaximum;
                }

                if (value > ValueMaximum)
                {
                    value = ValueMinimum;
                }

                if (selectionIndex == value)
                {
                    return;
                }

                // Update the value
                selectionIndex = value;
                UpdateCurrentValue();
            }
        }

        /// <summary>
        /// Gets the initial value of the setting.
        /// </summary>
        protected abstract TEnum GetInitialValue();

        /// <summary>
        /// Invoked when the current value is updated.
        /// </summary>
        protected abstract void OnValueUpdated();


        /*
         * MonoBehaviours
         */

        protected virtual void Start()
        {
            // Loading the state
            selectionIndex = Convert.ToInt32(GetInitialValue());
            // The index is set straight to the field so the setter's early return cannot skip the
            // first update.
            UpdateCurrentValue();
        }


        protected virtual void Update()
        {
            // Only the focused control responds to left and right.
            if (!this.IsFocused)
            {
                return;
            }

            // Check if selection has changed
            var isLeftKeyPressed = GameInput.IsGameKeyDown(Enums.GameKey.Left, true);
            var isRightKeyPressed = GameInput.IsGameKeyDown(Enums.GameKey.Right, true);

            if (isLeftKeyPressed || isRightKeyPressed)
            {
                // Update value
                SelectionIndex += isRightKeyPressed ? +1 : -1;
                UpdateCurrentValue();

                // Play UI sound
                AudioSystem.PlaySound<SoundUI>( SoundUI.MenuItemFocused );
            }
        }

        /// <summary>
        /// Method to initialize the value based on the current selection index and to raise the event that the value
        /// has been updated.
        /// </summary>
        protected void UpdateCurrentValue()
        {
            // Update value
            CurrentValue = EnumExtensions.GetValue<TEnum>(this.selectionIndex);
            this.OnValueUpdated();
        }
    }
}
