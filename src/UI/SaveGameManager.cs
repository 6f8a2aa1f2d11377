/*
 * Scene-wide signal that save data changed; OnGameSaveUpdate raises GameSaveUpdate for listeners
 * such as the slot list.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;

namespace Assets.BelnoFen.Scripts.UI {
    public class SaveGameManager : SceneSingleton<SaveGameManager> {
        public event Action GameSaveUpdate;

        public void OnGameSaveUpdate() {
            // The local copy keeps the null check and the call on the same delegate.
            var handler = GameSaveUpdate;
            if (handler != null) {
                handler();
            }
        }
    }
}
