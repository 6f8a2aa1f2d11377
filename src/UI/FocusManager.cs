namespace Assets.BelnoFen.Scripts.UI
{
    using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
    using Assets.BelnoFen.Scripts.Extensions;
    using Assets.BelnoFen.Scripts.UI.Controls;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// Keeps EventSystem selection and focus in step. When nothing is selected, it restores focus
    /// to the most recent selection that still exists.
    /// </summary>
    public class FocusManager : SceneSingleton<FocusManager>
    {
        /// <summary>
        /// The stack grows each time the selection changes, and entries are removed only when they
        /// are found destroyed while restoring focus.
        /// </summary>
        private readonly Stack<GameObject> focusHistory = new Stack<GameObject>(50);

        private GameObject selectedObject;

        public GameObject SelectedObject
        {
            get
            {
                return this.selectedObject;
            }

            private set
            {
                // Null and repeated assignments are ignored, so a selection that stays is not pushed
                // again. A null selection also never clears the current focus.
                if (value == null
                    || this.selectedObject == value)
                {
                    return;
                }

                if (this.selectedObject != null)
                {
                    // The old object is unfocused before the new one is stored. The true argument
                    // means inactive children are unfocused too.
                    this.selectedObject.GetComponentsInChildren<IAtomicFocusableControl>(true)
                        .ForEach(e => e.IsFocused = false);
                }

                this.selectedObject = value;
                if (this.selectedObject == null)
                {
                    return;
                }

                this.focusHistory.Push(this.selectedObject);

                bool isFoundSelectableControl = false;
                this.selectedObject.GetComponentsInChildren<IAtomicFocusableControl>(true)
                    .ForEach(
                        e =>
                        {
                            e.IsFocused = true;
                            isFoundSelectableControl = true;
                        });

                // A selectable object with no IAtomicFocusableControl gets no visible focus, so
                // this is logged as an error.
                if (!isFoundSelectableControl)
                {
                    Debug.LogError(
                       typeof(IAtomicFocusableControl).FullName + " not found for UI control: " + this.selectedObject);
                }
            }
        }

        public static void Focus(Selectable control)
        {
            EventSystem.current.SetSelectedGameObject(control.gameObject);
        }

        public static void Focus(GameObject control)
        {
            EventSystem.current.SetSelectedGameObject(control);
        }

        /// <summary>
        /// Destroyed objects compare equal to null in Unity. They are popped and discarded until a
        /// live one is found, which stays in the history.
        /// </summary>
        private GameObject GetLastValidHistoryEntry()
        {
            while (this.focusHistory.Count > 0)
            {
                GameObject lastElement = this.focusHistory.Peek();
                if (lastElement != null)
                {
                    return lastElement;
                }

                this.focusHistory.Pop();
            }

            return null;
        }

        private void Update()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return;
            }

            GameObject selectedObject = eventSystem.currentSelectedGameObject;
            if (selectedObject != null)
            {
                this.SelectedObject = eventSystem.currentSelectedGameObject;
                return;
            }

            // If the history is empty this passes null, which leaves nothing selected.
            eventSystem.SetSelectedGameObject(this.GetLastValidHistoryEntry());
        }
    }
}
