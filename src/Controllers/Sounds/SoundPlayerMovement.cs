/*
 * Drives the player's movement and falling sounds through one AudioSource. Start loads the
 * movement clip and the fall clip in the background. Other code sets IsPlaying to start or stop
 * the looping movement clip. Update switches the same source to the non-looping fall clip once the
 * player has been airborne for fallPlayDelay seconds and the raycast finds nothing below. It stops
 * the fall clip again when that condition no longer holds.
 */
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Sounds
{
    public class SoundPlayerMovement : MonoBehaviour
    {
        private SoundAction fallSoundAction = SoundAction.a_generic_fall;
 
        private PlayerMovementController playerMovementController;

        private AudioSource audioSource;

        private AudioClip movementAudioClip;

        private AudioClip fallDownAudioClip;

        private bool isPlaying;

        /// <summary>
        /// Assigning the value it already holds does nothing. True restarts the movement clip from
        /// the beginning with looping on. False stops whatever the source is playing, including the
        /// fall clip.
        /// </summary>
        public bool IsPlaying
        {
            get { return isPlaying; }
            set
            {
                if (isPlaying == value)
                {
                    return;
                }

                isPlaying = value;
                if (isPlaying)
                {
                    audioSource.loop = true;
                    audioSource.clip = movementAudioClip;
                    audioSource.Play();
                }
                else
                {
                    audioSource.Stop();
                }
            }
        }

        private float fallPlayDelay = 0.5f;

        void Start()
        {
            playerMovementController = GetComponent<PlayerMovementController>();
            audioSource = GetComponent<AudioSource>();

            var taskMovement = AudioLoader.LoadAudioClip(SoundAction.a_generic_move_01);
            var taskFall = AudioLoader.LoadAudioClip(SoundAction.a_generic_fall);

            // Each clip field stays null until its load finishes, and a null load result leaves
            // that field unset.
            ClientThreading.Current.ExecuteInBackground(() =>
            {
                var clipMovement = taskMovement.Await();
                var clipFall = taskFall.Await();

                if (!ReferenceEquals(clipMovement, null))
                {
                    movementAudioClip = clipMovement.AudioClip;
                }

                if (!ReferenceEquals(clipFall, null))
                {
                    fallDownAudioClip = clipFall.AudioClip;
                }
            });
        }

        void Update()
        {
            // Example: with fallPlayDelay 0.5, taking off at time 10.0 means the fall check first
            // passes at 10.5 if the player is still not grounded.
            if (!playerMovementController.Player.IsGrounded
                && Time.time - playerMovementController.Player.TakeOffTime >= fallPlayDelay)
            {
                // Only when nothing on mask 16896 lies within 30 units below, and not while the
                // fall clip, the one clip that does not loop, is still playing.
                if (!Physics2D.Raycast(transform.position, -Vector2.up, 30, 16896).collider
                    && (audioSource.loop || !audioSource.isPlaying))
                {
                    // The movement loop stops here, so the next IsPlaying = true starts it again.
                    isPlaying = false;
                    audioSource.clip = fallDownAudioClip;
                    audioSource.loop = false;
                    audioSource.Play();
                }
            }
            else if (audioSource.clip == fallDownAudioClip)
            {
                audioSource.Stop();
            }
        }
    }
}
