/*
 * An endless projectile spawner. After StartDelayTime it creates a copy of ProjectileObject here
 * and throws it upward. Each creation schedules the next one SpawnDelay seconds later, so
 * projectiles keep coming until this object is removed.
 */
using Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles;
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class ProjectileSpawnController : MonoBehaviour
    {
        public float StartDelayTime = 1f;
        public GameObject ProjectileObject;
        public float MovingSpeed = 1;
        public float SpawnDelay = 1;

        private Rigidbody2D projectileRigidbody2D;
        private GameObject projectilesClone;
        private EnvironmentProjectilesController projectilesController;
        private float speedMultiplier = 10f;

        private void Start()
        {
            // This moves the referenced ProjectileObject itself. Copies are still placed at the
            // spawner's position.
            ProjectileObject.transform.position = Vector3.zero;
            StartCoroutine(StartDelay());
        }

        private void CreateProjectile()
        {
            // Copies start rotated 90° about z. EnvironmentProjectilesController then turns them
            // to face their velocity each physics step.
            projectilesClone = Instantiate(ProjectileObject, transform.position, Quaternion.AngleAxis(90, Vector3.forward)) as GameObject;
            projectilesController = projectilesClone.GetComponent<EnvironmentProjectilesController>();
            // Each spawn starts the next timer, which is what keeps the chain running.
            StartCoroutine(NextSpawnDelay());
        }

        private void ThrowProjectile()
        {
            if (projectilesClone != null)
            {
                // The upward impulse is MovingSpeed × 10. For example, a speed of 1 gives an
                // impulse of 10.
                projectilesClone.GetComponent<Rigidbody2D>().AddForce(Vector3.up * MovingSpeed * speedMultiplier, ForceMode2D.Impulse);
            }
        }

        private IEnumerator StartDelay()
        {
            yield return new WaitForSeconds(StartDelayTime);
            CreateProjectile();
            ThrowProjectile();
        }

        private IEnumerator NextSpawnDelay()
        {
            yield return new WaitForSeconds(SpawnDelay);
            CreateProjectile();
            ThrowProjectile();
        }
    }
}
