/*
 * Turns gravity on for the player while the player touches this platform and off at other times. A
 * collision with a "Player"-tagged object caches that player's Rigidbody2D through its PlayerModel
 * and raises the flag. Leaving the contact clears the flag. Update then writes gravityScale 1 or 0
 * every frame from the flag.
 */
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class ThroughPlatformController: MonoBehaviour
    {
        PlayerModel playerModel;

        GameObject player;

        Rigidbody2D playerRigidbody2D;

        bool addGravityWhileStaing;

        void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                player = collision2D.gameObject;

                playerModel = player.GetComponent<PlayerModel>() ?? playerModel;

                if (ReferenceEquals(playerModel, null))
                {
                    return;
                }

                playerRigidbody2D = playerModel.MovementController.PlayerRigidbody2D;

                addGravityWhileStaing = true;
            }
        }

        void OnCollisionExit2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                addGravityWhileStaing = false;
            }
        }

        void Update()
        {
            // Nothing is cached until a player has touched the platform, so gravity is left alone.
            // After that first contact, gravity is forced every frame, so it stays 0 after the
            // player leaves.
            if (ReferenceEquals(playerRigidbody2D, null))
            {
                return;
            }

            if (addGravityWhileStaing)
            {
                playerRigidbody2D.gravityScale = 1;
            }
            else
            {
                playerRigidbody2D.gravityScale = 0;
            }
        }
    }
}
