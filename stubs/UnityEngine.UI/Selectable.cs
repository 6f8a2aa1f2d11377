// Stand-in for the Unity engine's UnityEngine.UI.Selectable, not the real thing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The base of the UI controls that can be selected.</summary>
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };

        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable()
        {
            return this.interactable;
        }

        /// <summary>Makes this the current EventSystem's selection.</summary>
        public virtual void Select()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || eventSystem.alreadySelecting)
            {
                return;
            }

            eventSystem.SetSelectedGameObject(this.gameObject);
        }

        /// <summary>Only the look changes in Unity; the stand-in draws nothing.</summary>
        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }
}
