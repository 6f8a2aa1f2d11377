/*
 * A base environmental projectile that also removes itself 5 seconds after Start.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles
{
    public class LavaProjectile : EnvironmentProjectilesController
    {
        private float destroyTime = 5f;

        private void Start()
        {
            Destroy(gameObject, destroyTime);
        }
    }
}
