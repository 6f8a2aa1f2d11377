/*
 * Makes the sand worm emerge when a player comes within 20 units and then attack while a player
 * stays within 10. Update runs Init once, which halves the range and sets the playerDetected
 * trigger. After that it sets the isAttack bool every frame. Start hides the sand cloud, and the
 * cloud and WormSpawned methods are public and are not called here.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemySandWormModel : EnemyModel
    {
        public GameObject SandCloud;

        private bool wormShows;
        private float detectRange = 20;

        protected override void Start ()
        {
            base.Start ();
            SandCloud.SetActive (false);
        }

        protected override void Update ()
        {
            base.Update ();
            DetectPlayer (detectRange);

            if (playerDetector && !wormShows)
            {
                Init();
            }

            // Checked every frame, so attacking stops as soon as the player leaves the 10-unit
            // range.
            Attack (playerDetector && wormShows);
        }

        private void Init ()
        {
            wormShows = true;
            detectRange = 10;
            animator.SetTrigger ("playerDetected");
        }

        public void WormSpawned ()
        {
            animator.SetBool ("isSpawned", true);
        }

        private void Attack (bool state)
        {
            animator.SetBool ("isAttack", state);
        }

        public void HideSandCloud ()
        {
            SandCloud.SetActive (false);
        }

        public void ShowSandCloud ()
        {
            SandCloud.SetActive (true);
        }
    }
}
