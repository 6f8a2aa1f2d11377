using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    /// <summary>
    /// An enemy projectile that is removed on its first collision of any kind when
    /// DestroyOnCollision is set.
    /// </summary>
    public class EnemyWeaponController : MonoBehaviour
    {
        [Header("Projectiles settings")]
        [Space(15)]
        public bool DestroyOnCollision = true;
        public float DestroyTime = 1f;
        public void DestroyProjectile()
        {
            Destroy(gameObject);
        }

        public void DestroyByTime()
        {
            // Removal is scheduled DestroyTime seconds from this call.
            Destroy(gameObject, DestroyTime);
        }

        private void Start()
        {

        }

        private void Update()
        {
            DestroyByTime();
        }

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (DestroyOnCollision)
            {
                DestroyProjectile();
            }
        }
    }
}
