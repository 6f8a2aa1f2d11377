/*
 * Starts a looping ambient sound for ActionSound once its clip has loaded. The load is awaited on
 * a background thread. The clip is then assigned and playback started on the main thread. Nothing
 * plays before loading finishes, and a null result leaves the source silent.
 */
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Sounds
{
    public class AmbientSoundPlayer : MonoBehaviour
    {
        public SoundAction ActionSound;

        private AudioClip audioClip;

        private AudioSource audioSource;

        void Start()
        {
            audioSource = GetComponent<AudioSource>();
            audioSource.loop = true;
            var task = AudioLoader.LoadAudioClip(ActionSound);
            ClientThreading.Current.ExecuteInBackground(() =>
            {
                var clip = task.Await();
                if (!ReferenceEquals(clip, null))
                {
                    audioClip = clip.AudioClip;
                    ClientThreading.Current.ExecuteInMainThread(() =>
                    {
                        audioSource.clip = audioClip;
                        audioSource.Play();
                    });
                }
            });
        }
    }
}
