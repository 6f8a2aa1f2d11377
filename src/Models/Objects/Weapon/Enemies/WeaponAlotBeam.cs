/*
 * Adds no members; all behavior comes from BaseEnemyWeaponModel over AlotBeam.
 */
using Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies
{
	public class WeaponAlotBeam : BaseEnemyWeaponModel<AlotBeam>
	{
	}
}
