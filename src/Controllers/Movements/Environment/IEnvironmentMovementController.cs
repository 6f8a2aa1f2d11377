/*
 * Movement strategy for one environment: Apply runs when it becomes active, Move runs every
 * physics step, and MoveDown runs while Down is held in water.
 */
using Assets.BelnoFen.Scripts.Controllers.Movements;

namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public interface IEnvironmentMovementController
    {
        void Apply(PlayerMovementController movementController);

        void Move(PlayerMovementController movementController);

        void MoveDown(PlayerMovementController movementController);
    }
}
