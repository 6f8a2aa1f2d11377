/*
 * A coroutine that flips the renderer's material colour between red and white every
 * BlinkIntervalTime until BlinkTime has passed, then leaves it white; it does nothing while
 * Enabled is false.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectBlinkController : MonoBehaviour
    {
        public float BlinkIntervalTime = 0.05f;

        public float BlinkTime = 0.25f;

        public bool Enabled = true;

        Color[] colors = new[] { Color.red, Color.white };

        public IEnumerator CharacterBlink()
        {
            if (!this.Enabled)
            {
                yield break;
            }

            Renderer rend = this.GetComponent<Renderer>();

            float elapsedTime = 0f;
            int index = 0;

            // With the defaults the loop runs about five times, 0.05 s apart, starting on red.
            while (elapsedTime < BlinkTime) {
                rend.material.color = this.colors[index % 2];
                elapsedTime += BlinkIntervalTime;
                index++;

                yield return new WaitForSeconds(BlinkIntervalTime);
            }

            rend.material.color = Color.white;
        }
    }
}
