/*
 * Gives the raptor mount two attacks. Holding Ability_A lunges with the WeaponRaptorClaws found on
 * AttackTriggerCollider, holding Attack_B falls back to MountModel's weapon attack, and holding
 * neither clears the attack animation. Awake links the claws to this mount before the claws' Start
 * reads its components, and Start keeps the trigger off until a lunge enables it.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
	public class MountRaptorModel : MountModel
	{
		public BoxCollider2D AttackTriggerCollider;
		private WeaponRaptorClaws claws;
		private EnemyModel enemy;

		public override void Attack()
		{
			if (GameInput.IsGameKeyHold (Enums.GameKey.Ability_A)) {
				claws.Fire ();
			} else if (GameInput.IsGameKeyHold (Enums.GameKey.Attack_B)) {
				base.Attack ();
			} else {
				gameObject.GetComponent<Animator> ().SetBool ("isAttacking", false);
			}
		}

		protected override void Start()
		{
			base.Start();

		    this.AttackTriggerCollider.enabled = false;
		}

	    protected override void Awake()
	    {
			claws = AttackTriggerCollider.GetComponent<WeaponRaptorClaws>();
			claws.Player = gameObject;

	        base.Awake();
	    }
	}
}
