/*
 * Turns off this object's BoxCollider2D when the scene starts, but leaves the component attached.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Service
{
    public class DisableBoxColliderController : MonoBehaviour
    {
        void Start()
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
