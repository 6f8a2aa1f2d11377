/*
 * Shows the credits in a message box and opens two web pages whose addresses come from localized
 * strings, so each language can point to its own page. The credits text is built once by the
 * static constructor, before any instance member runs. OpenCredits restyles the message box text
 * after the box is created.
 */
namespace Assets.BelnoFen.Scripts.UI
{
    using Assets.BelnoFen.Scripts.Enums;
    using Assets.BelnoFen.Scripts.Helpers;
    using Assets.BelnoFen.Scripts.UI.Controls;
    using System.Text;
    using UnityEngine;

    /// <summary>
    /// Контроллер меню экстра
    /// </summary>
    public class ExtrasMenuController : MonoBehaviour
    {
        /// <summary>
        /// Assigned only in the static constructor; readonly keeps it fixed after that.
        /// </summary>
        private static readonly string CreditsText;

        public void OpenCredits()
        {
            var messageBox = AtomicMessagebox.ShowMessage(
                CreditsText,
                () => { },
                null,
                Localizer.Get(UILocalizationKeys.CreditsWindow_Button_Close));

            // Alignment and style are changed only after ShowMessage returns the box, and Refresh
            // comes last, after StyleId is set.
            messageBox.TextControl.alignment = TextAnchor.UpperLeft;
            var atomicText = messageBox.TextControl.GetComponent<AtomicText>();
            atomicText.StyleId = AtomicTextStyleId.Credits;
            atomicText.Refresh();
        }

        public void OpenDevelopersBlogWebsite()
        {
            Application.OpenURL(Localizer.Get(UILocalizationKeys.Url_DevelopersBlog));
        }

        public void OpenGameWebsite()
        {
            Application.OpenURL(Localizer.Get(UILocalizationKeys.Url_GameWebsite));
        }

        /// <summary>
        /// Runs once, before the type is first used, so the credits string is built a single time
        /// and shared by every controller.
        /// </summary>
        static ExtrasMenuController()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("              Dinocide")
                .AppendLine()
                .AppendLine("        BelnoFen Studio")
                .AppendLine("Martin Oakes       - Game designer, Producer")
                .AppendLine("Pavel Brook        -   Developer")
                .AppendLine("Oleg Marsh         -   Developer")
                .AppendLine("Dmitry Vale        -   Artist")
                .AppendLine("Ivan Birch         -   PR Manager")
                .AppendLine()
                .AppendLine("       Freelance contributors")
                .AppendLine("Echo Audio         -   Sound")
                .AppendLine("Nikolai Frost      -   Music")
                .AppendLine("Roman Hale         -   Trailer")
                .AppendLine()
                .AppendLine("     2015 (c) BelnoFen Studio");
            CreditsText = builder.ToString();
        }
    }
}
