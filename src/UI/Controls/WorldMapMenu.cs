/*
 * In-game menu on the world map: Escape and the menu key both close it, and returning to the main
 * menu saves first.
 */
using Assets.BelnoFen.Scripts.UI.WorldMap;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Controls
{
    public class WorldMapMenu : BaseInGameMenu
    {
        protected override void OnEscape()
        {
            this.CloseMenu();
        }

        public override void OnMenuKey()
        {
            this.CloseMenu();
        }

        public void OnReturnToMainMenu()
        {
            // Saving comes before the scene load, so progress is written before leaving the map.
            SaveGameUtility.Save();
            Application.LoadLevel("MainMenu");
        }
    }
}
