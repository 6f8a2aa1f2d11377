/*
 * Font style identifiers: Regular is 0, Bold is 1 and MonoSpace is explicitly 100.
 */
namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public enum AtomicFontStyleId
    {
        Regular,

        Bold,

        MonoSpace = 100
    }
}
