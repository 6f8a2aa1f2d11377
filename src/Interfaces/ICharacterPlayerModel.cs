/*
 * Player character contract that exposes its CharacterPlayer data and takes integer gem amounts
 * and float food amounts.
 */
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public interface ICharacterPlayerModel
    {
        CharacterPlayer AbstractBaseCharacterModel { get; }

        // Gems
        void CollectGem(int value);

        // Foods
        void EatFood(float value);
    }
}
