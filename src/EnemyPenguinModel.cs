/*
 * Marks a penguin enemy dead once no camera sees it while it can move.
 */
using Assets.BelnoFen.Scripts.Models.Enemies;

using UnityEngine;

public class EnemyPenguinModel : EnemyModel
{
    private void OnBecameInvisible ()
    {
        if (CanMove)
        {
            DataObject.IsDead = true;
        }
    }
}
