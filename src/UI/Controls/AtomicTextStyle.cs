using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    /// <summary>
    /// Структура, определящая цвет текста, шрифт и цвета тени для фокусированного и не фокусированного текста.
    /// </summary>
    [Serializable]
    public struct AtomicTextStyle
    {
        public AtomicFontStyleId FontStyleId;

        public Color ShadowColor;

        public Color TextColor;

        /// <summary>
        /// Looks up the font through the scene manager, so an AtomicTextStylesManager instance must
        /// exist.
        /// </summary>
        public AtomicFontStyleSet GetFont()
        {
            return AtomicTextStylesManager.GetFontSet(this.FontStyleId);
        }
    }
}
