/*
 * Text style identifiers backed by a byte, with explicit, unordered values, so each must stay
 * within 0 to 255.
 */
namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public enum AtomicTextStyleId : byte
    {
        MenuItem = 0,

        MenuSubItem = 4,

        MenuHeader = 2,

        DialogContent = 1,

        DialogButtons = 3,

        CampCountText = 5,

        ScreenNoticeText = 6,

        Credits = 200
    }
}
