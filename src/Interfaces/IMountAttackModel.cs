/*
 * Contract for a mount attack model that exposes its BaseWeapon data.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public interface IMountAttackModel
    {
        BaseWeapon AbstractWeaponDataObject { get; }
    }
}
