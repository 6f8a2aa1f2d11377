// Stand-in for the Unity engine's UI graphics (Graphic, MaskableGraphic, Text, Image), not the real
// thing: they keep their values and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform => this.GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;

        public Font font { get; set; }

        public FontStyle fontStyle { get; set; }

        public int fontSize { get; set; } = 14;

        public TextAnchor alignment { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        /// <summary>Sizes the rect to the sprite's texture, in pixels.</summary>
        public virtual void SetNativeSize()
        {
            if (this.sprite == null || this.sprite.texture == null)
            {
                return;
            }

            this.rectTransform.sizeDelta = new Vector2(this.sprite.texture.width, this.sprite.texture.height);
        }
    }
}
