using System;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    /// <summary>
    /// Описывает фокусированный и не фокусированный стили текста
    /// </summary>
    [Serializable]
    public struct AtomicTextStyleSet
    {
        public AtomicTextStyle ActiveStyle;

        public int FontSize;

        public AtomicTextStyle InactiveStyle;

        public AtomicTextStyleId StyleId;

        /// <summary>
        /// A focused text gets ActiveStyle.
        /// </summary>
        public AtomicTextStyle GetCurrentStyle(bool isFocused)
        {
            return isFocused ? this.ActiveStyle : this.InactiveStyle;
        }
    }
}
