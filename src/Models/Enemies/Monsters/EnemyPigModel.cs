/*
 * Pig enemy that uses the shared enemy behaviour without any changes.
 */
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyPigModel : EnemyModel
    {
    }
}
