/*
 * Adds no members; all behavior comes from BaseWeaponModel over ObjectWeaponAxe.
 */
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
	public class WeaponAxeModel : BaseWeaponModel<ObjectWeaponAxe>
	{
	}
}
