/*
 * UI control contract with a focus state that can be read and set.
 */
namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public interface IAtomicFocusableControl
    {
        bool IsFocused { get; set; }
    }
}
