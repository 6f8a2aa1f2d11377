/*
 * An ice-wall weapon that mirrors its sprite and swaps it to WallSprite a while before its delayed
 * destruction. Collisions with objects on layer 11 do not destroy it.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class WeaponIceWallController: WeaponController
    {
        public Sprite WallSprite;

        public void FlipSprite(float time)
        {
            // The delay is DestroingTime minus time/100 minus a third of DestroingTime. With the
            // default 0.5 and time 10, that is 0.5 - 0.1 - 0.1667, about 0.233 s.
            StartCoroutine(FlipSpriteBefore(DestroingTime - time/100 - (DestroingTime/3)));
        }

        IEnumerator FlipSpriteBefore(float time)
        {
            yield return new WaitForSeconds(time);
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            GetComponent<SpriteRenderer>().sprite = WallSprite;
        }

        void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (DestroyByCollision && collision2D.gameObject.layer != 11)
            {
                Destroy(gameObject);
            }
        }
    }
}
