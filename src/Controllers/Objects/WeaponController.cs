/*
 * Ties a weapon object's lifetime to collisions and to its pickup state. Start caches the object's
 * BaseWeaponModel. Each Update schedules destruction DestroingTime seconds ahead once the weapon
 * data reports IsPicked. With DestroyByCollision set, a collision destroys the object at once.
 * OnDestroy reports the object to the scene's WeaponManager.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class WeaponController : MonoBehaviour
    {
        private BaseWeaponModel weapon;
        public float DestroingTime = 0.5f;
        public bool DestroyByCollision = true;

        public void DestroyProjectile()
        {
            if (weapon != null && weapon.AbstractWeaponDataObject.IsPicked)
            {
                Destroy(gameObject, DestroingTime);
            }
        }

        void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (DestroyByCollision)
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            weapon = gameObject.GetComponent<BaseWeaponModel>();
        }

        // Update is called once per frame
        void Update()
        {
            DestroyProjectile();
        }

        void OnDestroy()
        {
            // The report is skipped when the scene has no WeaponManager instance.
            if (SceneSingleton<WeaponManager>.Instance)
            {
                SceneSingleton<WeaponManager>.Instance.OnProjectileDestroyed(gameObject);
            }
        }
    }
}
