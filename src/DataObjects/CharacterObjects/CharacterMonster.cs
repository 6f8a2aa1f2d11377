/*
 * Monster character data: BaseCharacter health and events plus an integer Damage that is written
 * only when it changes. Damage is 0 until it is assigned.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.CharacterObjects
{
    [Serializable]
    public class CharacterMonster : BaseCharacter
    {
        private int damage;

        public int Damage
        {
            get
            {
                return this.damage;
            }
            set
            {
                if (this.damage == value)
                {
                    return;
                }

                this.damage = value;
            }
        }
    }
}
