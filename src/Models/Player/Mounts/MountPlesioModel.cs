/*
 * Declares a mount type with no members of its own, so it behaves exactly as MountModel does,
 * including attack, respawn and starving.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
	public class MountPlesioModel : MountModel
	{
	}
}
