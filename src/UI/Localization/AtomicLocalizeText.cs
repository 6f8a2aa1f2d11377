using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Localization
{
    // Takes a key and tries to set the text to the localized value. 

    [RequireComponent(typeof (Text))]
    public class AtomicLocalizeText : BaseAtomicEnumValueControl<UILocalizationKeys>
    {
        private Text text;

        /*
         * Privates Methods
         */

        private void Refresh()
        {
            // This runs only once in Start, so a language change later does not update the label.
            text.text = Localizer.Get(Key);
        }

        /*
         * MonoBehaviours
         */

        private void Start()
        {
            // RequireComponent makes sure a Text exists here, so this lookup finds one.
            text = GetComponent<Text>();
            Refresh();
        }
    }
}
