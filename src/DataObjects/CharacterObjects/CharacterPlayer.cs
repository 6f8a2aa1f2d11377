/*
 * Player character data: BaseCharacter health handling plus a current level number and a gem
 * count. Both are plain integers with change-only setters, no bounds and no events, so a negative
 * gem count is stored as given.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.CharacterObjects
{
    [Serializable]
    public class CharacterPlayer : BaseCharacter
    {
        private int currentLevel;

        private int gems;

        public int CurrentLevel
        {
            get { return this.currentLevel; }
            set
            {
                if (this.currentLevel == value)
                {
                    return;
                }

                this.currentLevel = value;
            }
        }

        public int Gems
        {
            get { return this.gems; }
            set
            {
                if (this.gems == value)
                {
                    return;
                }

                this.gems = value;
            }
        }
    }
}
