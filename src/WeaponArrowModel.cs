/*
 * Adds no members; all behavior comes from BaseWeaponModel over ObjectWeaponArrow.
 */
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

public class WeaponArrowModel : BaseWeaponModel<ObjectWeaponArrow>
{
}
