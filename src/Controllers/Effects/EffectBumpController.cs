/*
 * On a collision with a Player-tagged object that has a PlayerModel, this takes away the player's
 * movement control and pushes it with an impulse against the way it faces, plus an upward push.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectBumpController : MonoBehaviour
    {
        private PlayerModel player;

        public float BumpDistance = 1f;

        private float distanceMultiplier = 10f;

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                var playerObject = collision2D.gameObject;

                this.player = playerObject.GetComponent<PlayerModel>();

                if (this.player != null)
                {
                    this.player.CanMove = false;

                    // A player facing right is pushed left and the other way round; with
                    // BumpDistance 1 the impulse is (±10, 10) in the player's local space.
                    var playerDirection = !this.player.IsFacingRight?Vector2.right : -Vector2.right;

                    playerObject.GetComponent<Rigidbody2D>().AddRelativeForce(
                        new Vector2(
                            playerDirection.x * this.BumpDistance * this.distanceMultiplier,
                            10f),
                        ForceMode2D.Impulse);
                }
            }
        }
    }
}
