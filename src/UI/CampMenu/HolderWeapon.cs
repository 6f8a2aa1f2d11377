/*
 * Adds nothing to BaseHolder; the camp menu's holder for the chosen weapon.
 */
namespace Assets.BelnoFen.Scripts.UI.CampMenu
{
    public class HolderWeapon : BaseHolder
    {
    }
}
