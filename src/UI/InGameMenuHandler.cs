namespace Assets.BelnoFen.Scripts.UI
{
    using Assets.BelnoFen.Scripts.Enums;
    using Assets.BelnoFen.Scripts.Input;
    using Assets.BelnoFen.Scripts.UI.WorldMap;
    using UnityEngine;

    public class InGameMenuHandler : MonoBehaviour
    {
        private BaseInGameMenu currentMenu;

        private void Update()
        {
            // The Start key opens a menu, or passes the key to the open one, also one that focus
            // loss opened. currentMenu turns null again after the menu object is destroyed.
            if (GameInput.IsGameKeyDown(GameKey.Start))
            {
                if (this.currentMenu == null)
                {
                    this.currentMenu = FindObjectOfType<BaseInGameMenu>();
                }

                if (this.currentMenu != null)
                {
                    this.currentMenu.OnMenuKey();
                }
                else
                {
                    this.currentMenu = InGameMenu.ShowMenu();
                }
            }
        }
    }
}
