/*
 * Shows the current language title on the attached Text every frame, in upper case and, unless the
 * full title is requested, cut at the first space.
 */
namespace Assets.BelnoFen.Scripts.UI.LanguageSelection
{
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Text))]
    public class CurrentLanguageDisplay : MonoBehaviour
    {
        public bool IsDisplayFullLanguageTitle;

        private Text cachedText;

        private void Awake()
        {
            this.cachedText = this.GetComponent<Text>();
        }

        private void Update()
        {
            string languageTitle = Global.Localization.CurrentLanguageXmlDefinition.Title;

            if (!this.IsDisplayFullLanguageTitle)
            {
                // get the first word
                int index = languageTitle.IndexOf(' ');
                // Without a space the whole title is kept; a title "Alpha Beta" would show as
                // ALPHA.
                if (index > -1)
                {
                    languageTitle = languageTitle.Substring(0, index);
                }
            }

            this.cachedText.text = languageTitle.ToUpperInvariant();
        }
    }
}
