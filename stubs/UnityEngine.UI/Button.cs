// Stand-in for the Unity engine's UnityEngine.UI.Button, not the real thing.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A click: raises onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            this.Press();
        }

        /// <summary>The submit key on the selected button: the same as a click.</summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            this.Press();
        }

        private void Press()
        {
            if (!this.IsActive() || !this.IsInteractable())
            {
                return;
            }

            this.onClick.Invoke();
        }
    }
}
