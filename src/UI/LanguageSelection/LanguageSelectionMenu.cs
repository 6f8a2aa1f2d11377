using System;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.LanguageSelection
{
    // Handles the language selection menu. 
    
    public class LanguageSelectionMenu : SceneSingleton<LanguageSelectionMenu>
    {
        /*
         * Components
         */

        public LanguageFlagControl FlagControlPrefab;
        public Transform GridFlags;

        /*
         * Public method
         */

        public static LanguageSelectionMenu ShowMenu()
        {
            return Instantiate(SceneSingleton<ControlsPrefabs>.Instance.LanguageSelectionMenuPrefab);
        }

        /*
         * Privates Methods
         */

        /// <summary>
        /// Returns a button at the index wrapped by the row, where the row is the Y, and there are n (3) number of indicies per row.
        /// </summary>
        /// <param name="buttons">Array of all of the buttons</param>
        /// <param name="indexInRow">X value</param>
        /// <param name="rowIndex">Y value</param>
        /// <returns></returns>
        private Button GetButton(Button[] buttons, int indexInRow, int rowIndex)
        {
            // Wraps the position within a given row using the modulus
            const int countPerRow = 3;
            // A negative column wraps too, so -1 maps to column 2.
            var index = (indexInRow%countPerRow + countPerRow)%countPerRow;
            // The column is ignored beyond its remainder; e.g. indexInRow 5 in row 1 gives 1*3 + 2
            // = 5.
            index = rowIndex*countPerRow + index;
            // A short last row, or a row number past the end, clamps to the final button, so no
            // lookup ever goes out of range.
            if (index >= buttons.Length)
                index = buttons.Length - 1;
            else if (index < 0)
                index = 0;
            return buttons[index];
        }

        /*
         * MonoBehaviour's
         */

        
        private void Start()
        {
            // Children are destroyed at once, so childCount drops each time and the new flags
            // below are the grid's only children.
            while (GridFlags.childCount > 0)
                DestroyImmediate(GridFlags.GetChild(0).gameObject);

            var selectedLanguageDefinition = Global.Localization.CurrentLanguageXmlDefinition;

            // Order by t/f language check and then by value.
            var orderedXmlLanguageDefinitions = Global.XmlLanguagesProvider.Languages.Values.ToList();
            // English is put first, and the rest follow in descending order of LanguageID.
            orderedXmlLanguageDefinitions =
                orderedXmlLanguageDefinitions.OrderByDescending(l => l.LanguageID == "en_us")
                    .ThenByDescending(l => l.LanguageID)
                    .ToList();
            foreach (var xmlLanguageDefinition in orderedXmlLanguageDefinitions)
            {
                var flag = Instantiate(FlagControlPrefab);
                flag.XmlLanguageDefinition = xmlLanguageDefinition;
                flag.transform.parent = GridFlags;
                flag.transform.localScale = Vector3.one;

                // This compares references, so the flag is preselected only if the provider and
                // the localizer hold the same definition object.
                if (xmlLanguageDefinition == selectedLanguageDefinition)
                    EventSystem.current.SetSelectedGameObject(flag.gameObject);
            }

            // This may also pick up buttons nested inside a flag; the grid math assumes one button
            // per flag, in child order.
            var buttons = GridFlags.GetComponentsInChildren<Button>();
            var buttonCount = buttons.Length;
            var navs = new Navigation[buttonCount];
            for (var i = 0; i < buttonCount; i++)
                navs[i] = new Navigation {mode = Navigation.Mode.Explicit};
            // With 6 buttons this gives 1, the last row; with 7 it gives 2, a short row.
            var maximumRowIndex = (buttonCount - 1)/3;
            for (var i = 0; i < buttonCount; i++)
            {
                var navigation = navs[i];
                var indexInRow = i%3;
                var rowIndex = i/3;

                switch (indexInRow)
                {
                    case 0:
                        // In column 0, i + 2 gives column 2 of the same row, so moving left wraps
                        // to the row's end.
                        navigation.selectOnLeft = GetButton(buttons, i + 2, rowIndex);
                        // At the last button this passes 0 as the column, so moving right wraps to
                        // column 0 of the same row.
                        navigation.selectOnRight = GetButton(buttons, i + 1 >= buttonCount ? 0 : i + 1, rowIndex);
                        break;
                    case 1:
                        navigation.selectOnLeft = GetButton(buttons, i - 1, rowIndex);
                        navigation.selectOnRight = GetButton(buttons, i + 1 >= buttonCount ? 0 : i + 1, rowIndex);
                        break;
                    case 2:
                        navigation.selectOnLeft = GetButton(buttons, i - 1, rowIndex);
                        // From column 2, i - 2 gives column 0, so moving right wraps to the row's
                        // start.
                        navigation.selectOnRight = GetButton(buttons, i - 2, rowIndex);
                        break;
                }

                // From the top row, moving up wraps to the bottom row, which is clamped when that
                // row is short.
                var subtractedRow = rowIndex - 1 >= 0 ? rowIndex - 1 : maximumRowIndex;
                navigation.selectOnUp = GetButton(buttons, i - 3, subtractedRow);

                // From the bottom row, moving down wraps to row 0.
                var incrementRow = rowIndex + 1 <= maximumRowIndex ? rowIndex + 1 : 0;
                navigation.selectOnDown = GetButton(buttons, i + 3, incrementRow);

                // Navigation is a struct, so the edited copy must be assigned back for it to take
                // effect.
                buttons[i].navigation = navigation;
            }
        }
    }
}
