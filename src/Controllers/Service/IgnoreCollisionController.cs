/*
 * Removes the object's Collider2D during Awake unless Enabled is false, so the object then takes
 * part in no 2D collisions.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Service
{
    public class IgnoreCollisionController : MonoBehaviour
    {
        public bool Enabled = true;

        void Awake()
        {
            if (!Enabled)
            {
                return;
            }
            
            Destroy(GetComponent<Collider2D>());
        }
    }
}
