using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    // Requires adding to an object with slider component. It polls the slider value every frame.
    [RequireComponent(typeof (Slider))]
    public abstract class BaseSliderControl : MonoBehaviour
    {
        /// <summary>
        /// Stored values run 0..1 and map onto 10 whole steps; e.g. 0.5 * 9 = 4.5, which the slider
        /// rounds since it uses whole numbers.
        /// </summary>
        private const float MaxValue = 9f;
        private Slider slider;
        public abstract float CurrentValue { get; set; }

        /*
         * MonoBehaviours
         */

        protected virtual void Awake()
        {
            slider = GetComponent<Slider>();

            // Setup 0-9 whole value slider
            slider.minValue = 0;
            slider.maxValue = MaxValue;
            slider.wholeNumbers = true;
        }

        protected virtual void Start()
        {
            // Load current value
            slider.value = CurrentValue*MaxValue;
        }

        protected virtual void Update()
        {
            // Check if value has changed
            var newValue = slider.value/MaxValue;
            // The stored value is compared as the step Start gave the slider, so a value between
            // steps such as 0.5 stays as it is and OnValueChanged runs only on real moves.
            if (Equals(Mathf.Round(CurrentValue*MaxValue), slider.value)) return;
            // The value written back is step/9, e.g. 4/9 ≈ 0.444.
            CurrentValue = newValue;
            OnValueChanged();
        }

        protected virtual void OnValueChanged()
        {
            // Override this function to do something when the value is changed
        }
    }
}
