/*
 * A focusable flag tile for one language. Setting XmlLanguageDefinition loads its flag sprite,
 * focus changes toggle the border and switch the configured language, and a click saves the
 * settings and loads the main menu. The definition must be set before any focus change or click,
 * since both read it.
 */
namespace Assets.BelnoFen.Scripts.UI.LanguageSelection
{    
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;
    using Assets.BelnoFen.Scripts.UI.Controls;
    using Assets.BelnoFen.Scripts.Utilities;
    using UnityEngine;
    using UnityEngine.UI;
    using MiscSetting = Assets.BelnoFen.Scripts.Enums.Config.MiscSetting;

    public class LanguageFlagControl : MonoBehaviour, IAtomicFocusableControl
    {
        public Image FocusBorder;

        public Image ImageFlag;

        private bool isFocused;

        private XmlLanguageDefinition xmlLanguageDefinition;

        public bool IsFocused
        {
            get
            {
                return isFocused;
            }

            set
            {
                if (isFocused == value)
                {
                    return;
                }

                isFocused = value;
                this.FocusBorder.enabled = isFocused;

                this.ReloadCurrentLanguage();
            }
        }

        public XmlLanguageDefinition XmlLanguageDefinition
        {
            get
            {
                return xmlLanguageDefinition;
            }

            set
            {
                xmlLanguageDefinition = value;
                // The sprite path is LanguageFlags/ plus the language id; Resources.Load gives
                // null when no such sprite exists.
                ImageFlag.sprite = Resources.Load<Sprite>("LanguageFlags/" + xmlLanguageDefinition.LanguageID);
            }
        }

        public void OnClick()
        {
            this.ReloadCurrentLanguage();

            Global.Config.SaveSettings();

            Application.LoadLevel("MainMenu");
        }

        private void Awake()
        {
            this.isFocused = false;
            // The border is hidden here because the IsFocused setter skips equal values, so
            // assigning false would not touch it.
            this.FocusBorder.enabled = false;
        }

        private void ReloadCurrentLanguage()
        {
            // Reference comparison: nothing is reloaded when this definition is already the active
            // one.
            if (Global.Localization.CurrentLanguageXmlDefinition == this.xmlLanguageDefinition)
            {
                return;
            }
            
            string languageId = this.xmlLanguageDefinition.LanguageID;

            var config = Global.Config;

            // The settings are written only when the stored id actually changes.
            if (config[MiscSetting.Language] != languageId)
            {
                config[MiscSetting.Language] = languageId;
                config.SaveSettings();
            }
            bool isSuccess;
            VirtualFileSystemHelper.LoadOnlyCoreMod(out isSuccess);
        }
    }
}
