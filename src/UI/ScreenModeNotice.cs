/*
 * A UI notice that, in Awake, fills its text with localized names of the current screen mode and
 * render mode. Running DisplayCoroutine (for example through StartCoroutine) fades its CanvasGroup
 * in over 0.75 s, keeps it visible for 2 s, then fades it out over 0.5 s. The two Get overloads
 * turn the setting enums into localization keys, and they throw for any value without a case.
 * Warning 0618 (obsolete API use) is suppressed for the whole class.
 */
using System;
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI {
#pragma warning disable 0618
    /// <summary>
    /// Makes sure a CanvasGroup exists for Awake to fetch.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class ScreenModeNotice : MonoBehaviour {
        public const float FadeInDurationSeconds = 0.75f;

        public const float FadeOutDurationSeconds = 0.5f;

        public const float ShowSeconds = 2f;

        public Text TextControl;

        private CanvasGroup canvasGroup;

        public IEnumerator DisplayCoroutine() {

            // These are rates per second: 1 / 0.75 ≈ 1.33 alpha per second. At 60 fps, each frame
            // adds about 0.022, so the fade-in takes about 45 frames.
            const float FadeInKoeff = 1f / FadeInDurationSeconds;

            const float FadeOutKoeff = 1f / FadeOutDurationSeconds;

            // Resetting to 0 first lets the coroutine run again from a hidden state.
            float alpha = 0f;
            this.canvasGroup.alpha = alpha;

            do {
                yield return Wait.ForEndOfFrame;

                alpha += Time.deltaTime * FadeInKoeff;
                // Clamping lets the loop end at exactly 1, so the hold starts fully opaque.
                if (alpha > 1f) {
                    alpha = 1f;
                }

                this.canvasGroup.alpha = alpha;
            } while (alpha < 1f);

            yield return new WaitForSeconds(ShowSeconds);

            // The fade-out continues from the alpha of 1 left by the fade-in.
            do {
                yield return Wait.ForEndOfFrame;

                alpha -= Time.deltaTime * FadeOutKoeff;
                if (alpha < 0f) {
                    alpha = 0f;
                }

                this.canvasGroup.alpha = alpha;
            } while (alpha > 0f);
        }

        private void Awake() {
            this.canvasGroup = this.GetComponent<CanvasGroup>();
            // The two names are passed to Localizer.Format as an anonymous object with properties
            // named ScreenMode and RenderMode.
            this.TextControl.text = Localizer.Format(UILocalizationKeys.ScreenModeNotice_Text,
                new {
                    ScreenMode = Localizer.Get(this.Get(VideoSettingsManager.ScreenMode)),
                    RenderMode = Localizer.Get(this.Get(VideoSettingsManager.RenderMode))
                });
        }

        /// <summary>
        /// Any render mode without a case here throws, and that would make Awake fail.
        /// </summary>
        private UILocalizationKeys Get(GameRenderMode renderMode) {
            switch (renderMode) {
                case GameRenderMode.Normal:
                    return UILocalizationKeys.ScreenModeNotice_RenderMode_Normal;
                case GameRenderMode.Stretched:
                    return UILocalizationKeys.ScreenModeNotice_RenderMode_Stretched;
                case GameRenderMode.Blurred:
                    return UILocalizationKeys.ScreenModeNotice_RenderMode_Blurred;
                default:
                    throw new ArgumentOutOfRangeException("renderMode", renderMode, null);
            }
        }

        private UILocalizationKeys Get(GameScreenMode screenMode) {
            switch (screenMode) {
                case GameScreenMode.Fullscreen:
                    return UILocalizationKeys.ScreenModeNotice_ScreenMode_Fullscreen;
                case GameScreenMode.Windowed:
                    return UILocalizationKeys.ScreenModeNotice_ScreenMode_Windowed;
                default:
                    throw new ArgumentOutOfRangeException("screenMode", screenMode, null);
            }
        }
    }
#pragma warning restore 0618
}
