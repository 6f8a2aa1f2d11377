// Stand-in for the Unity engine's UnityEngine.UI.Scrollbar, not the real thing.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        private float current;

        /// <summary>The handle's position, kept within 0..1.</summary>
        public float value
        {
            get { return this.current; }
            set { this.current = Mathf.Clamp01(value); }
        }
    }
}
