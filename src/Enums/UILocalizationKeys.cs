/*
 * Localization keys for menu, dialog, controls and notice text, where each member's explicit
 * number is its identity, not its position. Members are grouped by screen, so their numbers run
 * out of order: OptionsMenu_RenderMode_Blurred is 50, while the keys beside it are 10 and 11.
 */
namespace Assets.BelnoFen.Scripts.Enums
{
    public enum UILocalizationKeys
    {
        /// <summary>
        /// Each value from 0 through 60 is used exactly once, so a new key takes 61 or higher.
        /// Reusing a number would make two keys compare equal.
        /// </summary>
        LanguageSelectionScreen_SelectYourLanguage = 0,

        MainMenu_Button_StartGame = 1,
        MainMenu_Button_Options = 2,
        MainMenu_Button_Extras = 3,
        MainMenu_Button_Quit = 4,
        /// <summary>
        /// This key sits with its group but is numbered 60, the highest value. Renumbering it to
        /// fit the group would change which key it is.
        /// </summary>
        MainMenu_Button_SpeedRunMode = 60,

        OptionsMenu_Title = 5,
        OptionsMenu_ScreenMode_Title = 6,
        OptionsMenu_ScreenMode_Fullscreen = 7,
        OptionsMenu_ScreenMode_Windowed = 8,
        OptionsMenu_RenderMode_Title = 9,
        OptionsMenu_RenderMode_Normal = 10,
        OptionsMenu_RenderMode_Blurred = 50,
        OptionsMenu_RenderMode_Stretched = 11,
        OptionsMenu_Sound_Title = 12,
        OptionsMenu_Music_Title = 13,

        Button_Return = 14,
        Button_OK = 15,
        Button_Cancel = 16,
        Button_Yes = 17,
        Button_No = 18,

        ExtrasMenu_Title = 19,
        ExtrasMenu_Button_Credits = 20,
        ExtrasMenu_Button_DevelopersBlog = 21,
        ExtrasMenu_Button_GameWebsite = 22,

        StartGameMenu_Title = 23,
        StartGameMenu_Slot_Button_Continue = 24,
        StartGameMenu_Slot_Button_Delete = 25,
        StartGameMenu_DialogDeleteGame_Text = 26,
        StartGameMenu_DialogSaveCorrupted_Text = 59,

        CreditsWindow_Button_Close = 27,

        Url_DevelopersBlog = 28,
        Url_GameWebsite = 29,

        InGameMenu_ReturnToMap_MessageBox = 30,
        InGameMenu_ReturnToMap_Title = 31,

        InGameMenu_Continue = 32,
        InGameMenu_SaveAndQuit = 33,

        OptionsMenu_Language_Title = 34,

        OptionsMenu_Controls_Title = 35,

        GameKey_Left = 36,
        GameKey_Right = 37,
        GameKey_Up = 38,
        GameKey_Down = 39,
        GameKey_Ability_A = 40,
        GameKey_Attack_B = 41,
        GameKey_Jump_C = 42,
        GameKey_Start = 43,

        ControlsMenu_Save = 44,
        ControlsMenu_Cancel = 45,
        ControlsMenu_PressKey = 46,
        ControlsMenu_KeyAlreadyBound = 47,
        ControlsMenu_Title = 52,

        CampMenu_Button_Start = 48,
        CampMenu_Messagebox_PleaseSelect = 49,

        GenericMenu_GamePaused_Title = 51,

        /// <summary>
        /// The ScreenModeNotice keys use 53 through 58 and are separate from the OptionsMenu screen
        /// and render mode keys, so each set can have its own text.
        /// </summary>
        ScreenModeNotice_Text = 53,
        ScreenModeNotice_ScreenMode_Fullscreen = 54,
        ScreenModeNotice_ScreenMode_Windowed = 55,
        ScreenModeNotice_RenderMode_Normal = 56,
        ScreenModeNotice_RenderMode_Stretched = 57,
        ScreenModeNotice_RenderMode_Blurred = 58
    }
}
