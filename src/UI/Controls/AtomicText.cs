/*
 * Styles a UI Text and its Shadow from the shared style tables according to focus. Start caches
 * both components, forces the shadow offset and marks the control as started. Until then Refresh
 * does nothing, so focus set earlier is applied when Start calls Refresh. Each focus change
 * triggers Refresh, which applies colour, font, size and font style taken from
 * AtomicTextStylesManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [RequireComponent(typeof (Text))]
    [RequireComponent(typeof (Shadow))]
    [ExecuteInEditMode]
    public class AtomicText : MonoBehaviour, IAtomicFocusableControl
    {
        /// <summary>
        /// Это направление тени всегда должно сохраняться у всех текстов в игре.
        /// </summary>
        private static readonly Vector2 DefaultShadowDistance = new Vector2(1f, -1f);

        public AtomicTextStyleId StyleId;

        private bool isFocused;

        private bool isStarted;

        // Components
        private Shadow shadow;
        private Text text;


        public bool IsFocused
        {
            get { return this.isFocused; }
            set
            {
                if (this.IsFocused == value)
                {
                    return;
                }

                this.isFocused = value;
                this.Refresh();
            }
        }

        public void Refresh()
        {
            if (!this.isStarted)
            {
                return;
            }

            try
            {
                // The style and font lookups throw if an id is missing from the manager's
                // dictionaries; all lookups happen before the first assignment, so a failure
                // leaves the text's look unchanged and is logged with the text and this object as
                // context.
                var styleSet = AtomicTextStylesManager.GetStyleSet(this.StyleId);
                var currentStyle = styleSet.GetCurrentStyle(this.IsFocused);
                var fontSet = currentStyle.GetFont();

                this.text.color = currentStyle.TextColor;
                this.text.font = fontSet.Font;
                this.text.fontSize = styleSet.FontSize;
                this.text.fontStyle = fontSet.FontStyle;
                this.shadow.effectColor = currentStyle.ShadowColor;
            }
            catch (Exception ex)
            {
                Debug.LogError(
                    "Problem with AtomicText \"" + this.text.text
                    + "\"" + Environment.NewLine + ex,
                    this);
            }
        }

        private void OnEnable() { }

        private void Start()
        {
            this.text = this.GetComponent<Text>();
            this.shadow = this.GetComponent<Shadow>();
            // (1, -1) puts the shadow one unit to the right and one unit down.
            this.shadow.effectDistance = DefaultShadowDistance;
            this.isStarted = true;

            this.Refresh();
        }
    }
}
