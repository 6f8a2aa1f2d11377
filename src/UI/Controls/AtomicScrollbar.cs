/*
 * Steps a UI Scrollbar by a fixed tenth of its value range per call and plays the menu-focus sound
 * each time. Awake caches the Scrollbar, which RequireComponent guarantees is present, and it runs
 * in edit mode too.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [RequireComponent(typeof (Scrollbar))]
    [ExecuteInEditMode]
    public class AtomicScrollbar : MonoBehaviour
    {
        public const float ScrollSpeed = 0.1f;

        private Scrollbar scrollbar;

        public void ScrollDown()
        {
            this.scrollbar.value -= ScrollSpeed;
            AudioSystem.PlaySound(SoundUI.MenuItemFocused);
        }

        public void ScrollUp()
        {
            this.scrollbar.value += ScrollSpeed;
            AudioSystem.PlaySound(SoundUI.MenuItemFocused);
        }

        private void Awake()
        {
            this.scrollbar = this.GetComponent<Scrollbar>();
        }
    }
}
