/*
 * Equality comparer for GameKey that compares values directly and hashes by the enum's integer
 * value; GameInput returns this shared instance as KeyComparer.
 */
using System.Collections.Generic;

using Assets.BelnoFen.Scripts.Enums;

namespace Assets.BelnoFen.Scripts.Input
{
    public class GameKeyComparer : IEqualityComparer<GameKey>
    {
        public static readonly GameKeyComparer Instance = new GameKeyComparer();

        #region Implementation of IEqualityComparer<in GameKey>

        public bool Equals(GameKey x, GameKey y)
        {
            return x == y;
        }

        public int GetHashCode(GameKey obj)
        {
            return (int)obj;
        }

        #endregion
    }
}
