/*
 * Adds no members; all behavior comes from BaseEnemyWeaponModel over SkeletonHead.
 */
using Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies
{
	public class WeaponSkeletonHead : BaseEnemyWeaponModel<SkeletonHead>
	{
	}
}
