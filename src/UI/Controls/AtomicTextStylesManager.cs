/*
 * Scene-wide registry of text styles and font sets, read by AtomicText through the static
 * GetStyleSet and GetFontSet. The inspector arrays Styles and FontStyles are copied into id-keyed
 * dictionaries on Awake and OnEnable, in edit mode as well. They are copied again after
 * SetupFontsFromLocalization has loaded fonts from Resources into FontStyles. Lookups go through
 * the singleton Instance, so a manager must be present in the scene.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    [ExecuteInEditMode]
    public class AtomicTextStylesManager : SceneSingleton<AtomicTextStylesManager>
    {
        public AtomicFontStyleSet[] FontStyles;
        public AtomicTextStyleSet[] Styles;

        // Словари, используемы для быстрой выборки стилей и шрифтов
        private Dictionary<AtomicFontStyleId, AtomicFontStyleSet> fontsDictionary;
        private Dictionary<AtomicTextStyleId, AtomicTextStyleSet> stylesDictionary;

        /// <summary>
        /// Dictionary indexer: an id with no entry throws KeyNotFoundException instead of returning
        /// a default.
        /// </summary>
        public static AtomicFontStyleSet GetFontSet(AtomicFontStyleId fontStyleId)
        {
            return Instance.fontsDictionary[fontStyleId];
        }

        public static AtomicTextStyleSet GetStyleSet(AtomicTextStyleId styleId)
        {
            return Instance.stylesDictionary[styleId];
        }

        /// <summary>
        /// Проверка, что в сцене есть экземпляр этого класса
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private static void ValidateInstance()
        {
            if (Instance == null)
            {
                throw new System.Exception("AtomicTextStylesManager don't have instance");
            }
        }

        /// <summary>
        /// Берем все шрифты, упомнянутые в определениях локализации и загружаем их в
        /// массив FontStyles
        /// </summary>
        public void SetupFontsFromLocalization(
            [NotNull] XmlFontDefinition[] xmlFontDefinitions)
        {
            // Definition i overwrites FontStyles[i], so the array needs at least as many slots as
            // there are definitions; a font not found under Resources/Fonts leaves its slot with
            // the previous entry. Example: three definitions with the second font missing replace
            // only slots 0 and 2.
            for (int i = 0; i < xmlFontDefinitions.Length; i++)
            {
                var fontDefinition = xmlFontDefinitions[i];
                var resourceFont = Resources.Load<Font>("Fonts/" + fontDefinition.FontName);

                if (resourceFont == null)
                {
                    Global.Logger.Write("Font not found: " + fontDefinition.FontName, LogSeverity.Warning);
                    continue;
                }

                FontStyles[i] = new AtomicFontStyleSet
                {
                    FontStyleId = fontDefinition.StyleId,
                    Font = resourceFont,
                    FontStyle = fontDefinition.FontStyle
                };
            }

            RebuildDictionaries();
        }

        protected override void OnEnable()
        {
            // Rebuilt before the base OnEnable runs, so the dictionaries are ready again whenever
            // the component is re-enabled.
            this.RebuildDictionaries();
            base.OnEnable();
        }

        //Awake is always called before any Start functions
        [UsedImplicitly]
        private void Awake()
        {
            this.RebuildDictionaries();
        }

        /// <summary>
        /// Создает словари из массивов Styles и Fonts для более эфективного 
        /// поиска нужных стилей и шрифтов
        /// </summary>
        private void RebuildDictionaries()
        {
            if (this.Styles == null)
            {
                // Null arrays are replaced with empty ones so the dictionaries can still be built,
                // though every lookup then throws.
                this.Styles = new AtomicTextStyleSet[0];
            }

            if (this.FontStyles == null)
            {
                this.FontStyles = new AtomicFontStyleSet[0];
            }

            // ToDictionary throws ArgumentException on a repeated key, so each StyleId and each
            // FontStyleId may appear only once in its array.
            this.stylesDictionary = this.Styles.ToDictionary(s => s.StyleId);
            this.fontsDictionary = this.FontStyles.ToDictionary(s => s.FontStyleId);
        }
    }
}
