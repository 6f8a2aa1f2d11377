// Stand-in for the Unity engine's UnityEngine.UI.ScrollRect, not the real thing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        private float verticalPosition;

        public RectTransform content { get; set; }

        public Scrollbar verticalScrollbar { get; set; }

        /// <summary>0 bottom .. 1 top; follows the vertical scrollbar when there is one.</summary>
        public float verticalNormalizedPosition
        {
            get { return this.verticalScrollbar != null ? this.verticalScrollbar.value : this.verticalPosition; }

            set
            {
                this.verticalPosition = value;
                if (this.verticalScrollbar != null)
                {
                    this.verticalScrollbar.value = value;
                }
            }
        }
    }
}
