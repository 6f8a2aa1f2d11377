/*
 * Deals 1000 damage to any player entering this trigger, except the character named Tyrano, after
 * clearing its Starving flag.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectLavaDamageController : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            var player = collider2D.GetComponent<PlayerModel>();

            if (player != null && player.DataObject.Name != "Tyrano")
            {
                player.Starving = false;
                player.DataObject.TakeDamage(1000f);
            }
        }
    }
}
