namespace Assets.BelnoFen.Scripts.Enums
{
    /// <summary>
    /// The game's own keys; each is bound to Unity keys by GameInput. Same order as the GameKey_* localization keys.
    /// </summary>
    public enum GameKey
    {
        Left,

        Right,

        Up,

        Down,

        Ability_A,

        Attack_B,

        Jump_C,

        Start
    }
}
