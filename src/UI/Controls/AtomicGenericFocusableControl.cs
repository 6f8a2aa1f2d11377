/*
 * Focusable control whose focus is a plain stored flag with no visual effect.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public class AtomicGenericFocusableControl : MonoBehaviour, IAtomicFocusableControl
    {
        public bool IsFocused { get; set; }
    }
}
