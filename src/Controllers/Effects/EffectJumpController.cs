/*
 * A trigger pad that launches any collider carrying a PlayerModel upward. It fires the pad's
 * isActivated animation, raises the body's velocity, adds an upward impulse and plays the generic
 * jump sound. Start must have cached the Animator before the first trigger.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectJumpController : MonoBehaviour
    {
        private Animator animator;

        public float ForcePower = 1f;

        private void JumpTrigger(GameObject playerObject)
        {
            var rigid2d = playerObject.GetComponent<Rigidbody2D>();

            var forcePower = this.ForcePower;
            // ForcePower 1 becomes 100, so the velocity gains 100 × fixedDeltaTime (2 at a 0.02 s
            // step) and an impulse of 100 is added on top.
            forcePower *= 100f;

            rigid2d.velocity += Vector2.up * forcePower * Time.fixedDeltaTime;
            rigid2d.AddForce(Vector2.up * forcePower, ForceMode2D.Impulse);
        }

        private void OnTriggerEnter2D(Collider2D collider2d)
        {
            var playerObject = collider2d.gameObject;
            var player = playerObject.GetComponent<PlayerModel>();

            if (player != null)
            {
                this.animator.SetTrigger("isActivated");
                this.JumpTrigger(playerObject);
                AudioSystem.PlaySound(SoundAction.a_generic_jump_01);
            }
        }

        private void Start()
        {
            this.animator = this.GetComponent<Animator>();
        }
    }
}
