/*
 * Drives the shared GameInput from a global singleton: Awake calls its Load once and Update
 * advances it every frame.
 */
using Assets.BelnoFen.Scripts.Utilities;

using Rewired;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Input
{
    public class GameInputUpdater : GlobalSingleton<GameInputUpdater>
    {
        #region Overrides of MonoBehaviour

        protected override void Awake()
        {
            GameInput.Instance.Load();
        }

        /// <summary>
        /// Maps the first player's Horizontal axis onto the first joystick's two motors, for
        /// example -0.4 gives left 0.4 and right 0.
        /// </summary>
        private static void VibroTest()
        {
            Rewired.Player player = ReInput.players.Players[0];

            float value = player.GetAxis("Horizontal");
            float lt, rt;
            lt = value >= 0.0f ? 0.0f : Mathf.Abs(value);
            rt = value <= 0.0f ? 0.0f : value;

            player.controllers.Joysticks[0].SetVibration(lt, rt);
        }


        private void Update()
        {
            GameInput.Instance.Update();
            
        }

        #endregion
    }

}
