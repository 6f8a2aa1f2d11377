/*
 * Writes a fixed camera setup into Global and then raises the static Updated event, so listeners
 * such as PixelPerfectCanvas re-read it. It does this once on enable, and again each time
 * ScreenStateWatcher reports a resolution or screen-mode change while it is enabled.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Camera
{
    public class PixelPerfectWatcher : MonoBehaviour
    {
        public static event Action Updated;

        private static void OnUpdated()
        {
            // The local copy keeps the null check and the call on the same delegate.
            Action handler = Updated;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnDisable()
        {
            ScreenStateWatcher.ResolutionOrScreenModeChanged -=
                this.Refresh;
        }

        private void OnEnable()
        {
            ScreenStateWatcher.ResolutionOrScreenModeChanged +=
                this.Refresh;
            this.Refresh();
        }

        private void Refresh()
        {
            // 400 by 240 pixels gives the 5:3 aspect ratio.
            Global.CamerasAspectRatio = 5f / 3f;
            Global.CamerasPixelRect = new Rect(0, 0, 400, 240);
            Global.CamerasOrthographicSize = 15;

            OnUpdated();
        }
    }
}
