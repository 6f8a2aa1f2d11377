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
            
            // Removes whichever Collider2D comes first, not only a box collider.
            var boxCollider2D = GetComponent<Collider2D>();
            Destroy(boxCollider2D);
        }
    }
}
