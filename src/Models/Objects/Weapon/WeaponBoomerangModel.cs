/*
 * Throws a spinning boomerang clone along an arc and then flies it back to the player. Fire spawns
 * a copy of the current player weapon at the player, marks it picked and fixes an arc to a point
 * ahead. Update carries that copy along the arc for half a second. At the end point it moves the
 * copy to layer 10 with a solid collider, and from then on steers it toward the player each frame.
 * A collision with a PlayerModel destroys the object this component sits on. Once ProjectilesQty
 * throws are counted, Fire refuses and clears the player's CanAttack.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;
using Assets.BelnoFen.Scripts.UI;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
	public class WeaponBoomerangModel : BaseWeaponModel<ObjectWeaponBoomerang>
	{
		/// <summary>
		/// The thrown clone that Update drives; it stays null until a Fire that manages to
		/// instantiate it.
		/// </summary>
		private Transform projectile;
		private int direction;
		private GameObject player;
		/// <summary>
		/// Time of the throw; progress along the outward arc is measured from here.
		/// </summary>
		private float startTime;
		/// <summary>
		/// False while the clone is on the outward arc; once set, Update homes the clone toward the
		/// player instead.
		/// </summary>
		private bool endPointReached;
		private Vector3 projectileStartPosition;
		private Vector3 projectileEndPosition;
	    private float flyingDistance = 1f;

		public override void Fire(GameObject player, Transform currentWeapon, bool isFacingRight)
		{
            // Each throw that produces a clone bumps projectilesCounter, so reaching
            // ProjectilesQty blocks further throws and turns off the player's attack flag.
            if (projectilesCounter >= AbstractWeaponDataObject.ProjectilesQty)
            {
                GameSessionModel.PlayerModel.CanAttack = false;
                return;
            }

            GameSessionModel.PlayerModel.CanAttack = true;
            this.player = player;
		    direction = isFacingRight ? 1 : -1;
			startTime = Time.time;
            // Copies the current player weapon's transform at the player's position with no
            // rotation; the copy is what flies, not this component's object.
            this.projectile = Instantiate(SceneSingleton<WeaponManager>.Instance.CurrentPlayerWeapon.CachedTransform, player.transform.position, Quaternion.identity) as Transform;

			if (this.projectile)
			{
				endPointReached = false;
				// Layer 12 while flying outward; Update switches it to layer 10 at the end point.
				this.projectile.gameObject.layer = 12;
				this.projectile.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;
				this.projectileStartPosition = this.projectile.position;
				// The end point is 10 units in the facing direction and 0.2 up.
				this.projectileEndPosition = new Vector3(this.projectile.position.x + 10f * direction, this.projectile.position.y + 0.2f);
			    projectilesCounter++;
			}
		}

		private void Update()
		{
			// Unity's null check also stops here once the projectile is destroyed.
			if (!projectile)
			{
				return;
			}

            direction = player.GetComponent<PlayerModel>().IsFacingRight ? 1 : -1;

			if (!endPointReached)
			{
				// Example facing right from (0,0): end (10,0.2), midpoint (5,0.1), shifted center
				// (4,-0.9); Slerp then turns and stretches the offset from (-4,0.9) to (6,1.1), so
				// the path bows around the center instead of running straight.
				Vector3 centerPoint = (projectileStartPosition + projectileEndPosition) * 0.5f;
				centerPoint -= new Vector3(1, 1);
                Vector3 riseRelCenter = projectileStartPosition - centerPoint;
                Vector3 setRelCenter = projectileEndPosition - centerPoint;
                // Reaches 1 after 0.5 s; Vector3.Slerp clamps t to [0,1], so the clone then rests
                // on the end point, which lets the equality check below succeed.
                float fracComplete = ((Time.time - startTime) / 0.5f);
                projectile.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
                // Spins 720 degrees per second about the screen axis, scaled by deltaTime so the
                // rate does not depend on frame rate.
                projectile.rotation = projectile.rotation * Quaternion.AngleAxis(720 * Time.deltaTime, Vector3.forward);
                // Slerp worked on vectors relative to the center, so the center is added back here
                // to get a world position.
                projectile.position += centerPoint;
            }
			else
			{
				var fromPlayerToProjectileVector = projectile.position - player.transform.position;
                fromPlayerToProjectileVector = fromPlayerToProjectileVector.normalized;
                // Stepping against the player-to-projectile vector brings the boomerang back
                // toward the player from either side.
                projectile.rotation = projectile.rotation * Quaternion.AngleAxis(720 * Time.deltaTime, Vector3.forward);
                projectile.position -= fromPlayerToProjectileVector * ProjectilesSpeed * Time.deltaTime;
			}

			// Unity's Vector3 == compares approximately, so the clamped Slerp result counts as
			// having reached the point.
			if (projectile.position == projectileEndPosition)
			{
				endPointReached = true;
				// From here the clone collides as a solid body rather than a trigger, which lets
				// OnCollisionEnter2D register the player when the clone comes back.
				projectile.gameObject.layer = 10;
                projectile.GetComponent<Collider2D>().isTrigger = false;
			}
		}

	    private void OnCollisionEnter2D(Collision2D collision2D)
	    {
	        // Only a body carrying PlayerModel ends the boomerang; other collisions leave it
	        // flying.
	        if (collision2D.gameObject.GetComponent<PlayerModel>() != null)
	        {
	            Destroy(gameObject);
	        }
	    }
	}
}
