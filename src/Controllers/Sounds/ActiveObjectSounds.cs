/*
 * Plays a one-shot sound when the player collides with this object. Start requests the clip for
 * ActionSound and awaits it on a background thread. The clip is then assigned to the AudioSource
 * on the main thread. Each collision with a "Player"-tagged object plays the source.
 */
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Sounds
{
    public class ActiveObjectSounds : MonoBehaviour
    {
        public SoundAction ActionSound;

        private AudioClip audioClip;

        private AudioSource audioSource;

        void Start()
        {
            audioSource = GetComponent<AudioSource>();
            audioSource.loop = false;
            var task = AudioLoader.LoadAudioClip(ActionSound);
            ClientThreading.Current.ExecuteInBackground(() =>
            {
                var clip = task.Await();
                if (!ReferenceEquals(clip, null))
                {
                    audioClip = clip.AudioClip;
                    // AudioSource is a Unity object, so the clip is handed to it from the main
                    // thread and not from the background callback.
                    ClientThreading.Current.ExecuteInMainThread(()
                        => { audioSource.clip = audioClip; });
                }
            });
        }

        void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                audioSource.Play();
            }
        }
    }
}
