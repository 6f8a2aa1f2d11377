/*
 * Raises an ice wall on both sides of a grounded mount, one segment at a time. Fire records a base
 * point under the rider and measures segment width from this component's sprite. It then starts
 * one builder per side through the global CoroutineManager, plays the attack sound and animation,
 * and locks mount attacks for 1.35 s. Each builder places a segment, waits WallBuildTime, and
 * stops early when the next slot overlaps a collider in WhatIsColldier; segments that get a
 * successor switch to WallSprite. Both builders read the base point and width fields that Fire
 * sets.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
	public class WeaponIceWallModel : BaseMountAttackModel<ObjectWeaponIceWall>
	{
		public Sprite WallSprite;

		/// <summary>
		/// Segments per side; with the default of 1, each side gets a single segment and the sprite
		/// swap in the builders never runs.
		/// </summary>
		public int ProjectilesQty = 1;
		/// <summary>
		/// Seconds between placing a segment and probing the next slot.
		/// </summary>
		public float WallBuildTime = 0.1f;
		/// <summary>
		/// Layers the probe treats as blocking; a hit ends that side's wall.
		/// </summary>
		public LayerMask WhatIsColldier;

		/// <summary>
		/// How long AttackDelay keeps the mount's CanAttack false after a wall.
		/// </summary>
		private float attackDelay = 1.35f;
		private Sprite baseWallSprite;
		private bool colliderCheckingLeft;
		private bool colliderCheckingRight;
		private bool groundCheckingLeft;
		private bool groundCheckingRight;
		private GameObject projectileLeft;
		private GameObject projectileRight;
		/// <summary>
		/// Segment width in world units, taken from this component's sprite bounds in Fire; segment
		/// i sits i widths out from the base point.
		/// </summary>
		private float spriteSizeX;
		private GameObject weapon;
		private float x;
		private float y;

        public IEnumerator BuildProjectileLeft()
        {
            // Example with ProjectilesQty 3, width 0.5 and base x 2: segments go to x 2, 1.5 and
            // 1, and after each one the probe checks 1.5, 1 and 0.5; segment 0 shares its x with
            // the right side's first segment.
            for (int i = 0; i < this.ProjectilesQty; i++)
            {
                this.projectileLeft = CreateProjectile(this.weapon.gameObject, new Vector3(this.x - i * this.spriteSizeX,
                                                                                           this.y));
                yield return new WaitForSeconds(this.WallBuildTime);
                // A probe of radius 0.05 at the slot where the next segment would go.
                this.colliderCheckingLeft = Physics2D.OverlapCircle(
                    new Vector2(this.x - (i + 1) * this.spriteSizeX, this.y), 0.05f, this.WhatIsColldier);
                if (this.colliderCheckingLeft)
                {
                    // The segment just placed keeps its prefab sprite, because the swap below is
                    // skipped.
                    yield break;
                }

                // Only segments that get a successor are swapped, so the outer end keeps its
                // prefab sprite; the presence check skips a segment destroyed during the wait.
                if (i < this.ProjectilesQty - 1 && this.projectileLeft)
                {
                    // The argument counts down from ProjectilesQty as segments are laid, for
                    // example 3 then 2 for a three-segment wall.
                    this.projectileLeft.gameObject.GetComponent<WeaponIceWallController>().FlipSprite(this.ProjectilesQty - i);
                    this.projectileLeft.GetComponent<SpriteRenderer>().sprite = this.WallSprite;
                }
            }

            // Asks the CoroutineManager to stop this builder by the same method Fire used to start
            // it.
            GlobalSingleton<CoroutineManager>.Instance.StopUnityCoroutine(this.BuildProjectileLeft);
        }

        public IEnumerator BuildProjectileRight()
        {
            for (int i = 0; i < this.ProjectilesQty; i++)
            {
                this.projectileRight = this.CreateProjectile(this.weapon.gameObject, new Vector3(this.x + i * this.spriteSizeX,
                                                                                                 this.y));
                // Mirrors each right-hand segment's x scale relative to the left side's segments.
                this.projectileRight.transform.localScale = new Vector3(-this.projectileRight.transform.localScale.x,
                                                                        this.projectileRight.transform.localScale.y);
                yield return new WaitForSeconds(this.WallBuildTime);
                this.colliderCheckingRight = Physics2D.OverlapCircle(
                    new Vector2(this.x + (i + 1) * this.spriteSizeX, this.y), 0.05f, this.WhatIsColldier);
                if (this.colliderCheckingRight)
                {
                    yield break;
                }

                if (i < this.ProjectilesQty - 1 && this.projectileRight)
                {
                    this.projectileRight.gameObject.GetComponent<WeaponIceWallController>().FlipSprite(this.ProjectilesQty - i);
                    this.projectileRight.GetComponent<SpriteRenderer>().sprite = this.WallSprite;
                }
            }
            
            GlobalSingleton<CoroutineManager>.Instance.StopUnityCoroutine(this.BuildProjectileRight);
        }

        public override void Fire(GameObject player, Transform weapon, bool facingRight)
		{
			// A wall needs a grounded mount with CanAttack still set; otherwise the attack
			// animation is cleared and nothing is built.
			if (!GameSessionModel.MountModel.CanAttack || !player.GetComponent<MountModel>().IsGrounded)
			{
				player.GetComponent<Animator>().SetBool("isAttacking", false);
				return;
			}

			this.x = player.GetComponent<Renderer>().bounds.center.x;
			// Segments sit 0.25 units above the rider's bottom edge, centered horizontally on it.
			this.y = player.GetComponent<Renderer>().bounds.min.y + 0.25f;
			this.weapon = weapon.gameObject;
            this.spriteSizeX = GetComponent<SpriteRenderer>().bounds.size.x;

            GlobalSingleton<CoroutineManager>.Instance.StartUnityCoroutine(this.BuildProjectileRight);
            GlobalSingleton<CoroutineManager>.Instance.StartUnityCoroutine(this.BuildProjectileLeft);

			AudioSystem.PlaySound(SoundWeapon.a_styrako_attack);
			player.GetComponent<Animator>().SetBool("isAttacking", true);

			// StartCoroutine runs AttackDelay up to its first wait at once, so CanAttack is
			// already false when Fire returns, and MountModel.Attack then skips its own sound and
			// animation.
			StartCoroutine(AttackDelay());
		}

		/// <summary>
		/// Clones the given object at the given position and marks the clone's weapon data as
		/// picked.
		/// </summary>
		private GameObject CreateProjectile(GameObject original, Vector3 startPosition)
		{
			var go = Instantiate(original, startPosition, Quaternion.identity) as GameObject;
			go.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;
			return go;
		}

		public override void Start()
		{
			base.Start();
			this.baseWallSprite = GetComponent<SpriteRenderer>().sprite;
		}

		private IEnumerator AttackDelay()
		{
			GameSessionModel.MountModel.CanAttack = false;
			yield return new WaitForSeconds(attackDelay);
			GameSessionModel.MountModel.CanAttack = true;
		}
	}
}
