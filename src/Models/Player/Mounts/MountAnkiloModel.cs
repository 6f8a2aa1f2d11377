/*
 * Adds no members; behaves exactly as MountModel for the Ankilo mount.
 */
namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
	public class MountAnkiloModel : MountModel
	{
	}
}
