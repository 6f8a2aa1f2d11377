/*
 * Draws a full-screen black overlay whose alpha changes by fadeDir × fadeSpeed per second and is
 * clamped to 0–1. BeginFade sets the direction: 1 darkens and -1 reveals. It starts fully black
 * and fading in, and it starts a new fade-in after every level load. Scene index 0 draws nothing.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI {
    public class SceneFadeController : SceneSingleton<SceneFadeController> {
        public Texture2D fadeTexture2D;
        public float fadeSpeed = 0.8f;
        private float alpha = 1.0f;
        private int drawDepth = -1000;
        private int fadeDir = -1; // initial: start with fade in

        /// <summary>
        /// Returns fadeSpeed so a caller can time its wait; a full 0-to-1 fade at 0.8 takes 1.25 s.
        /// </summary>
        public float BeginFade(int direction) {
            fadeDir = direction;
            return (fadeSpeed);
        }

        void OnGUI() {
            if (Application.loadedLevel == 0) {
                return;
            }
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(0f, 0f, 0f, alpha);
            // In IMGUI a lower depth draws on top, so -1000 keeps the overlay above other OnGUI
            // content.
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeTexture2D);
        }

        void OnLevelWasLoaded() {
            BeginFade(-1); // fadeIn
        }
    }
}
