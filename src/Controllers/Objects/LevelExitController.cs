/*
 * When an object tagged Player enters the trigger, it gets normal rigidbody gravity back and the
 * level is finished through Main.
 */
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class LevelExitController : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag == "Player")
            {
                // PlayerMovementController keeps gravityScale at 0 and applies gravity itself, so
                // this lets physics pull the player once control ends.
                collider2D.GetComponent<Rigidbody2D>().gravityScale = 1f;

                Main.Instance.FinishLevel();
            }
        }
    }
}
