/*
 * A bush that can be harvested once. The first weapon hit plays a sound, spawns DropItem above the
 * bush if one is set, and swaps in the empty sprite. Later hits are ignored.
 */
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class BushHitController : MonoBehaviour
    {
        public GameObject DropItem;
        public Sprite EmptyBush;

        private bool isHarvested;
        /// <summary>
        /// The drop appears 3 units above the bush's position.
        /// </summary>
        private float offset = 3f;

        private void DroppFood()
        {
            // Without a DropItem, the bush only swaps its sprite.
            if (DropItem)
            {
                Instantiate(DropItem, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + offset), Quaternion.identity);
            }

            isHarvested = true;

            gameObject.GetComponent<SpriteRenderer>().sprite = EmptyBush;
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            var weaponModel = collider2D.gameObject.GetComponent<BaseWeaponModel>();
            // Only objects with a BaseWeaponModel count, and only until the bush has been
            // harvested.
            if (weaponModel != null && !isHarvested)
            {
                AudioSystem.PlaySound(SoundAction.d_generic_interaction_01);
                DroppFood();
            }
        }
    }
}
