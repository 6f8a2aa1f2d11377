/*
 * Base for menu controls. Awake finds the nearest MenuActionsController on this object or its
 * parents, and focus is derived rather than stored.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public class BaseAtomicMenuControl : MonoBehaviour
    {
        private MenuActionsController menuController;

        public bool IsFocused
        {
            get
            {
                // Reference comparison with the focus manager's selected object, so only this
                // exact GameObject counts as focused.
                return ReferenceEquals(SceneSingleton<FocusManager>.Instance.SelectedObject,
                                        this.gameObject);
            }
        }

        protected void Awake()
        {
            this.menuController = this.gameObject.GetComponentInParent<MenuActionsController>();
        }
    }
}
