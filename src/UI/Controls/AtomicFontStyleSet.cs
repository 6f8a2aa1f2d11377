/*
 * Serializable pairing of a font style identifier with a Unity Font and FontStyle.
 */
using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [Serializable]
    public struct AtomicFontStyleSet
    {
        public AtomicFontStyleId FontStyleId;

        public Font Font;

        public FontStyle FontStyle;
    }
}
