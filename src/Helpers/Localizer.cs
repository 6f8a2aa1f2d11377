using System;
using System.Text.RegularExpressions;
using Assets.BelnoFen.Scripts.Enums;

namespace Assets.BelnoFen.Scripts.Helpers
{
    /// <summary>
    /// The UI texts of the current language (Global.Localization).
    /// </summary>
    public static class Localizer
    {
        private static readonly Regex PlaceholderRegex = new Regex(@"\{(\w+)\}");

        /// <summary>
        /// A key the language file lacks gives the key's name.
        /// </summary>
        public static string Get(UILocalizationKeys key)
        {
            string text;
            return Global.Localization.CurrentLanguageXmlDefinition.Texts.TryGetValue(key.ToString(), out text)
                       ? text
                       : key.ToString();
        }

        /// <summary>
        /// Fills {0} with args itself and {Name} with args' property Name, e.g. from
        /// new { ScreenMode = ... }. Other placeholders stay as they are.
        /// </summary>
        public static string Format(UILocalizationKeys key, object args)
        {
            return PlaceholderRegex.Replace(
                Get(key),
                match =>
                {
                    var name = match.Groups[1].Value;
                    if (name == "0")
                    {
                        return Convert.ToString(args);
                    }

                    var property = args.GetType().GetProperty(name);
                    return property != null ? Convert.ToString(property.GetValue(args, null)) : match.Value;
                });
        }

        public static string GetLocalized(this GameKey gameKey)
        {
            return Get(ParseKey("GameKey_" + gameKey));
        }

        public static string GetLocalized(this GameScreenMode screenMode)
        {
            return Get(ParseKey("OptionsMenu_ScreenMode_" + screenMode));
        }

        public static string GetLocalized(this GameRenderMode renderMode)
        {
            return Get(ParseKey("OptionsMenu_RenderMode_" + renderMode));
        }

        private static UILocalizationKeys ParseKey(string name)
        {
            return (UILocalizationKeys)Enum.Parse(typeof(UILocalizationKeys), name);
        }
    }
}
