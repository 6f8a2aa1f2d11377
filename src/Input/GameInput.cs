/*
 * Maps game actions to keyboard keys on top of BaseGameInput and exposes them as static calls on
 * one shared instance. Each static method forwards to a private Internal wrapper, which calls the
 * matching base method through the instance. The defaults pair each direction with WASD and the
 * arrow keys, the three action keys with keypad 1-3 and Z/X/C, and Start with Escape alone.
 * ConfigKey ties the mapping to the input game setting, and KeyComparer supplies the shared
 * GameKey comparer.
 */
using System.Collections.Generic;

using Assets.BelnoFen.GameEngine.Common.GenericInput;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Config;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Input
{
    /// <summary>
    /// Controls in-game controls mapping based on the input recipe.
    /// </summary>
    public class GameInput : BaseGameInput<GameKey>
    {
        public static readonly GameInput Instance = new GameInput();

        #region Overrides of BaseGameInput<GameKey>

        public override IEqualityComparer<GameKey> KeyComparer
        {
            get { return GameKeyComparer.Instance; }
        }

        protected override object ConfigKey { get { return GameSetting.Input; } }

        /// <summary>
        /// After a true result the same key is passed to ReleaseGameKeyDown unless releaseKeyDown
        /// is false. By default the caller that sees the press also releases it, while
        /// IsGameKeyDownNoRelease leaves it in place.
        /// </summary>
        public static bool IsGameKeyDown(GameKey gameKey, bool releaseKeyDown = true)
        {
            bool value = Instance.InternalIsGameKeyDown(gameKey);
            if (value && releaseKeyDown)
                ReleaseGameKeyDown(gameKey);
            return value;
        }

        public static bool IsGameKeyDownNoRelease(GameKey gameKey)
        {
            return IsGameKeyDown(gameKey, false);
        }

        public static bool IsGameKeyHold(GameKey gameKey)
        {
            return Instance.InternalIsGameKeyHold(gameKey);
        }

        public static bool IsGameKeyUp(GameKey gameKey)
        {
            return Instance.InternalIsGameKeyUp(gameKey);
        }

        public static void ReleaseGameKeyDown(GameKey gameKey)
        {
            Instance.InternalReleaseGameKeyDown(gameKey);
        }

        protected override void SetupDefaultKeyBinding()
        {
            var bindings = DefaultBindingGameKeyToUnityKey;
            // Clearing first means a repeat call starts from an empty map rather than adding the
            // same keys again.
            bindings.Clear();

            bindings.Add(GameKey.Up, new KeyBinding(KeyCode.W, KeyCode.UpArrow));
            bindings.Add(GameKey.Down, new KeyBinding(KeyCode.S, KeyCode.DownArrow));
            bindings.Add(GameKey.Left, new KeyBinding(KeyCode.A, KeyCode.LeftArrow));
            bindings.Add(GameKey.Right, new KeyBinding(KeyCode.D, KeyCode.RightArrow));

            bindings.Add(GameKey.Ability_A, new KeyBinding(KeyCode.Keypad1, KeyCode.Z));
            bindings.Add(GameKey.Attack_B, new KeyBinding(KeyCode.Keypad2, KeyCode.X));
            bindings.Add(GameKey.Jump_C, new KeyBinding(KeyCode.Keypad3, KeyCode.C));

            bindings.Add(GameKey.Start, new KeyBinding(KeyCode.Escape));
        }

        #endregion

        #region Interface Methods

        private bool InternalIsGameKeyDown(GameKey gameKey)
        {
            return base.IsGameKeyDown(gameKey);
        }

        private bool InternalIsGameKeyHold(GameKey gameKey)
        {
            return base.IsGameKeyHold(gameKey);
        }

        private bool InternalIsGameKeyUp(GameKey gameKey)
        {
            return base.IsGameKeyUp(gameKey);
        }

        private void InternalReleaseGameKeyDown(GameKey gameKey)
        {
            base.ReleaseGameKeyDown(gameKey);
        }

        #endregion
    }
}
