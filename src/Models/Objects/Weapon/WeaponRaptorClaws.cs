/*
 * Drives the raptor mount's claw lunge. The owning mount sets Player before Start, and Start
 * caches that mount's MountModel, attack trigger collider, rigidbody and blink effect. The
 * parameterless Fire launches a forward leap, and AttackDelay opens a 0.5 s window with the
 * trigger enabled and the mount immortal. An enemy entering the trigger during that window bounces
 * the mount back. The weapon-model overrides supply a fresh ObjectWeaponClaws data object and null
 * for icon, transform, GameObject and prefab name, and the three-argument Fire does nothing.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
	public class WeaponRaptorClaws : BaseWeaponModel
	{
		private Collider2D attacktriggerCollider2D;
		private int direction;
		private EnemyModel enemy;
		private MountModel mount;
		private float attackDelayTime = 0.5f;
		private EffectBlinkController mountBlinkController;
		private Rigidbody2D mountRigidbody2D;
		private GameObject player;
		private float jumpAttackDistance = 10f;
		private IEnumerator resetVelocity;

		public override BaseWeapon AbstractWeaponDataObject
		{
			get
			{
				// Builds a new data object on every read, so changes made to one are not kept for
				// the next read.
				return new ObjectWeaponClaws();
			}
		}

		public override Sprite AbstractWeaponDataObjectIcon
		{
			get
			{
				return null;
			}
		}

		public override Transform CachedTransform
		{
			get
			{
				return null;
			}
		}

		public override GameObject GameObject
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Must be set before Start runs, because Start dereferences it to cache the mount's
		/// components.
		/// </summary>
		public GameObject Player
		{
			get
			{
				return this.player;
			}
			set
			{
				this.player = value;
			}
		}

		public override string PrefabName
		{
			get
			{
				return null;
			}
		}

		public override void Fire(GameObject player, Transform weapon, bool facingRight)
		{
		}

		public void Fire()
		{
			// Direction is refreshed even when the attack is refused.
			this.direction = this.mount.IsFacingRight ? 1 : -1;

			if (!GameSessionModel.MountModel.CanAttack)
			{
				return;
			}

			AudioSystem.PlaySound(SoundWeapon.a_raptor_attack);

			this.mount.MountAnimator.SetTrigger("RaptorAttack");
			// Blocks movement through the session's mount; AttackDelay also clears CanMove on the
			// cached mount and later restores it.
			GameSessionModel.MountModel.CanMove = false;

			JumpAndHit();

			StartCoroutine(AttackDelay(this.attackDelayTime));
		}

		public void Start()
		{
			this.mount = this.player.GetComponent<MountModel>();
			this.attacktriggerCollider2D = this.player.GetComponent<MountRaptorModel>().AttackTriggerCollider;
			this.mountRigidbody2D = this.player.GetComponent<Rigidbody2D>();
			this.mountBlinkController = this.player.GetComponent<EffectBlinkController>();
		}

		private IEnumerator AttackDelay(float time)
		{
			// For the whole window the trigger collider is live and the mount cannot be hurt, with
			// blinking switched off while it is immortal.
			GameSessionModel.MountModel.CanAttack = false;
			this.mount.CanMove = false;
			this.attacktriggerCollider2D.enabled = true;

			this.mountBlinkController.Enabled = false;
			this.mount.DataObject.Immortal = true;

			yield return new WaitForSeconds(time);
			this.mount.CanMove = true;
			GameSessionModel.MountModel.CanAttack = true;
			this.attacktriggerCollider2D.enabled = false;

			this.mount.DataObject.Immortal = false;
			this.mountBlinkController.Enabled = true;
		}

		private IEnumerator ResetVelocity(float time)
		{
			yield return new WaitForSeconds(time);
			this.mountRigidbody2D.velocity = Vector3.zero;
		}

		private void JumpAndHit()
		{
			// Example: facing right, the velocity becomes (5,3)·10 = (50,30), and the reset stored
			// in resetVelocity zeroes it after 0.3 s.
			this.mountRigidbody2D.velocity = new Vector2(5f * this.direction, 3f) * this.jumpAttackDistance;
			// Keeping the coroutine in resetVelocity lets JumpBack cancel this pending reset.
			StartCoroutine(this.resetVelocity = ResetVelocity(0.3f));
		}

		private void JumpBack()
		{
			// Velocity is (-25·dir, 20), away from the facing side, for 0.3 s; the lunge's pending
			// reset is cancelled so it does not cut the bounce short.
			this.mountRigidbody2D.velocity = new Vector2(2.5f * -this.direction, 2f) * this.jumpAttackDistance;
			StopCoroutine(this.resetVelocity);
			StartCoroutine(this.resetVelocity = ResetVelocity(0.3f));
		}

		private void OnTriggerEnter2D(Collider2D collider2D)
		{
			// Each trigger entry overwrites the stored enemy; only a collider with EnemyModel
			// causes a bounce, and another enemy entering in the same window bounces the mount
			// again.
			this.enemy = collider2D.gameObject.GetComponent<EnemyModel>();

			if (this.enemy != null)
			{
				JumpBack();
			}
		}

		private void Update()
		{
			// Keeps direction matched to the mount's facing, so JumpBack pushes away from the
			// current front.
			this.direction = this.mount.IsFacingRight ? 1 : -1;
		}
	}
}
