/*
 * Fires a mount bubble that drifts sideways along a sine wave. Fire spawns the mount weapon object
 * just past the rider's facing edge, makes it a gravity-free dynamic body mirrored toward the
 * shot, and counts it against ProjectilesQty. FixedUpdate advances a straight base position each
 * physics step. It also starts a short coroutine that, 0.05 s later, places the bubble at that
 * base plus a vertical sine offset.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
    public class WeaponBubleModel : BaseMountAttackModel<ObjectPlesioBuble>
    {
        private GameObject projectile;
        private Vector3 projectileStartPosition;
        private int direction;

        private float frequency = 6f;
        private float magnitude = 1f;

        public override void Fire(GameObject player, Transform weapon, bool facingRight)
        {
            // Blocks mount attacks while ProjectilesQty bubbles are out; the counter drops when
            // one is destroyed.
            if (this.projectilesCounter >= this.AbstractWeaponDataObject.ProjectilesQty)
            {
                GameSessionModel.MountModel.CanAttack = false;
                return;
            }

            GameSessionModel.MountModel.CanAttack = true;

            float start;
            if (facingRight)
            {
                // Starts 0.01 units plus OffsetX beyond the renderer's right edge so the bubble
                // spawns clear of the rider; the left case mirrors this past the left edge.
                start = player.GetComponent<Renderer>().bounds.max.x + 0.01f + OffsetX;
            }
            else
            {
                start = player.GetComponent<Renderer>().bounds.min.x - 0.01f - OffsetX;
            }

            this.projectile = Instantiate(SceneSingleton<WeaponManager>.Instance.MountWeaponGameObject, new Vector3(start, player.transform.position.y + OffsetY), Quaternion.identity) as GameObject;
            this.projectileStartPosition = this.projectile.transform.position;
            this.projectile.GetComponent<BaseWeaponModel>().AbstractWeaponDataObject.IsPicked = true;
            var origScale = (Vector2)this.projectile.transform.localScale;
            var rigidbody2D = this.projectile.GetComponent<Rigidbody2D>();
            // The spin is scaled by the deltaTime of the frame in which the shot is fired, so it
            // varies with frame time at that moment.
            rigidbody2D.angularVelocity = 30f * Time.deltaTime;
            rigidbody2D.isKinematic = false;
            rigidbody2D.gravityScale = 0f;
            direction = facingRight ? 1 : -1;
            // Negating x mirrors the bubble for left shots; for example, a scale of (1,1) becomes
            // (-1,1) when facing left.
            origScale.x = direction * origScale.x;
            this.projectile.transform.localScale = origScale;
            AudioSystem.PlaySound(SoundWeapon.a_plesio_attack);
            projectilesCounter++;
        }

        private void FixedUpdate()
        {
            if (!this.projectile)
            {
                return;
            }

            // Moves along this component's own right axis, not the bubble's, by ProjectileSpeed
            // units per second in the fired direction.
            this.projectileStartPosition += direction * this.transform.right * Time.fixedDeltaTime * this.ProjectileSpeed;

            // A new coroutine starts on every physics step, so the bubble's shown position trails
            // the base path by about 0.05 s.
            StartCoroutine(EnableSin());
        }

        private IEnumerator EnableSin()
        {
            yield return new WaitForSeconds(0.05f);
            if (this.projectile != null)
            {
                // With frequency 6 and magnitude 1 the bubble swings one unit above and below its
                // path, one full cycle every 2π/6 ≈ 1.05 s; the null check covers a bubble
                // destroyed during the wait.
                this.projectile.transform.position = this.projectileStartPosition + Vector3.up * Mathf.Sin(Time.time * this.frequency) * this.magnitude;
            }
        }
    }
}
