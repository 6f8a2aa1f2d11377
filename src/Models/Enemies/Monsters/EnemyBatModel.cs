/*
 * Bat enemy that takes weapon hits like other enemies and explodes the first time it touches the
 * Player.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyBatModel : EnemyModel
    {
        private bool playerCollideed;

        protected override void OnCollisionEnter2D (Collision2D collision2D)
        {
            base.OnCollisionEnter2D (collision2D);

            if (collision2D.gameObject.tag != "Player")
            {
                return;
            }

			// The flag stops later player collisions from exploding it again.
			if (!playerCollideed)
			{
				Explode ();
				playerCollideed = true;
			}
        }
    }
}
