using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
	/// <summary>
	/// Adds no members; all behavior comes from BaseMountAttackModel over ObjectWeaponFireball.
	/// </summary>
	public class WeaponFireballModel : BaseMountAttackModel<ObjectWeaponFireball>
	{
	}
}
