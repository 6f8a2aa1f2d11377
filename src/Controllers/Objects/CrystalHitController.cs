/*
 * A breakable crystal. Each collision from an object tagged PlayerWeapon or MountProjectile that
 * carries a BaseWeaponModel makes it blink and counts a hit. Once the count reaches HitQty, the
 * crystal drops its items, plays the break sound and destroys itself. It needs a
 * DropItemsController and an EffectBlinkController on the same object.
 */
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class CrystalHitController : MonoBehaviour
    {
        /// <summary>
        /// The counter starts at 0 and breaks when it equals HitQty before incrementing. For
        /// example, HitQty 1 breaks on the second hit, and HitQty 0 breaks on the first.
        /// </summary>
        public int HitQty = 1;

        private int hitCounter;
        private DropItemsController dropItemsController;
        private EffectBlinkController blinkController;
        private bool breaked;

        private void Start()
        {
            dropItemsController = GetComponent<DropItemsController>();
            blinkController = GetComponent<EffectBlinkController>();

            // A missing component pauses the editor, because hits would fail without it.
            if (!dropItemsController)
            {
                Debug.Log("DropItemsController not assigned!");
                Debug.Break();
            }

            if (!blinkController)
            {
                Debug.Log("EffectBlinkController not assigned!");
                Debug.Break();
            }
        }

        private void OnCollisionEnter2D(Collision2D collison2D)
        {
            // Only these two tags count, and the object must also carry a BaseWeaponModel.
            if (collison2D.gameObject.tag == "PlayerWeapon" || collison2D.gameObject.tag == "MountProjectile")
            {
                var weaponModel = collison2D.gameObject.GetComponent<BaseWeaponModel>();
                if (weaponModel != null && !breaked)
                {
                    if (hitCounter > HitQty)
                    {
                        hitCounter = HitQty;
                        breaked = true;
                    }

                    StartCoroutine(blinkController.CharacterBlink());
                    // Destroy takes effect at the end of the frame, so the increment below still
                    // runs.
                    if (hitCounter == HitQty)
                    {
                        dropItemsController.DropItem();
                        AudioSystem.PlaySound(SoundAction.d_crystal_break_01);
                        Destroy(this.gameObject);
                    }

                    hitCounter++;
                }
            }
        }
    }
}
