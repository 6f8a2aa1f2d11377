/*
 * Plays the intro logo by fading a CanvasGroup in, holding it, fading it out, then optionally
 * running a screen mode notice before loading the next scene. OnEnable caches the CanvasGroup,
 * hides the cursor and starts IntroCoroutine. Update sets the skip flag on any key or left click.
 * The flag speeds the fades by 1.5 and cuts the hold and the notice short. FinishIntro loads the
 * language selection scene when the game still needs one, otherwise the main menu.
 */
using System.Collections;

using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace BelnoFen.SpaceRPG.Client.Unity.Scripts
{
    public class IntroLogo : MonoBehaviour
    {
        public const float FadeInDurationSeconds = 1.6f;
        public const float FadeOutDurationSeconds = 0.75f;
        public const float ShowSeconds = 2.0f;

        public ScreenModeNotice ScreenModeNoticePrefab;

        private CanvasGroup canvasGroup;

        private bool isIntroSkipped;

        /// <summary>
        /// Scales fade speed once skipped; with the 1.6 s fade-in, a skip at the start finishes the
        /// fade in about 1.07 s.
        /// </summary>
        public float SpeedCoef
        {
            get { return this.isIntroSkipped ? 1.5f : 1.0f; }
        }

        #region Mono Events

        private void Awake()
        {
            GameInitialization.InitGame();
        }

        private IEnumerator IntroCoroutine()
        {
            //fade in
            float alpha = 0;
            this.canvasGroup.alpha = alpha;
            do
            {
                yield return Wait.ForEndOfFrame;
                // Alpha grows by this frame's share of the fade and is clamped at 1, so the loop
                // ends at exactly full opacity.
                alpha += Time.deltaTime/FadeInDurationSeconds*this.SpeedCoef;
                if (alpha > 1)
                    alpha = 1;
                this.canvasGroup.alpha = alpha;
            }
            while (alpha < 1);

            //show
            float secondsRemains = ShowSeconds;
            // The hold counts frame time down from ShowSeconds and is not scaled by SpeedCoef; a
            // skip ends it on the next frame.
            do
            {
                yield return new WaitForEndOfFrame();
                secondsRemains -= Time.deltaTime;
            } while (secondsRemains > 0 && !this.isIntroSkipped);

            //fade out
            do
            {
                yield return Wait.ForEndOfFrame;
                // Fade-out starts from the alpha of 1 left by the fade-in and is clamped at 0 so
                // the loop ends.
                alpha -= Time.deltaTime/FadeOutDurationSeconds*this.SpeedCoef;
                if (alpha < 0)
                    alpha = 0;
                this.canvasGroup.alpha = alpha;
            }
            while (alpha > 0);

            // show screen mode notice if needed
            if (!this.isIntroSkipped)
            {
                var screenModeNotice = Instantiate<ScreenModeNotice>(this.ScreenModeNoticePrefab);
                var coroutine = screenModeNotice.DisplayCoroutine();
                // The notice's coroutine is stepped by hand so the skip flag is checked after each
                // of its yields and can abandon it early.
                while (coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                    if (this.isIntroSkipped)
                        break;
                }
            }

            // finish intro
            this.FinishIntro();
        }

        private void OnDestroy()
        {
            this.StopAllCoroutines();
        }

        private void OnEnable()
        {
            this.canvasGroup = GetComponent<CanvasGroup>();
            Cursor.visible = false;
            this.StartCoroutine(this.IntroCoroutine());
        }

        private void Update()
        {
            if (Input.anyKeyDown || Input.GetMouseButtonDown(0))
                this.isIntroSkipped = true;
        }

        private void FinishIntro()
        {
            if (GameInitialization.IsRequiresLanguageSelection)
            {
                // Clearing the flag before loading means the language scene is chosen only once
                // while the flag stays false.
                GameInitialization.IsRequiresLanguageSelection = false;
                Application.LoadLevel("LanguageSelection");
            }
            else
            {
                Application.LoadLevel("MainMenu");
            }
        }

        #endregion
    }
}
