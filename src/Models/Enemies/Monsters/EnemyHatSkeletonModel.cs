/*
 * Makes the hat skeleton enemy greet a nearby player, throw its hat and then its head, and fall
 * dead. Update stops movement once the head is gone and calls GreetPlayer, which sets the
 * Greetings trigger the first time a player is within 30 units. On each physics step, FixedUpdate
 * checks whether to set the ThrowHat trigger. It sets the ThrowHead trigger only after ThrowHat
 * has spawned the hat. ThrowHat, ThrowHead, StartActivity and IgnoreCollisionByDead are public and
 * are not called here. ThrowHead waits one second before setting the Dead trigger.
 */
using System.Collections;


using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyHatSkeletonModel : EnemyModel
    {
        public Sprite DeadStateSprite;

        [Header ("Skeleton Weapons")]
        [Space (10)]
        public GameObject HatGameObject;
        public GameObject HeadGameObject;

        [HideInInspector]
        public bool animationFinished = true;

        private float activityRdius = 15f;
        private bool canThrowHead;
        private bool detected;
        private float greetingsRdius = 30f;
        private bool hasHat = true;
        private bool hasHead = true;
        private float hatThrowDistance = 13f;
        private float headThrowDistance = 12f;
        private Animator skeletonAnimator;

        public void GreetPlayer()
        {
            // playerDetector is shared, so whichever of the 30, 13 or 12 unit checks ran last
            // decides what StartActivity sees.
            DetectPlayer (greetingsRdius);
            if (playerDetector && !detected)
            {
                skeletonAnimator.SetTrigger ("Greetings");
                detected = true;
            }
        }

        public void StartActivity ()
        {
            // Needs the greeting done and the head still on; Update clears CanMove again once the
            // head is thrown.
            if (playerDetector && detected && hasHead)
            {
                CanMove = true;
            }
        }

        public void ThrowHat ()
        {
            GameObject hat = Instantiate (HatGameObject, transform.position, Quaternion.identity) as GameObject;
            Rigidbody2D hatRigidbody2d = hat.GetComponent <Rigidbody2D>();
            // A still prefab starts at (-1.5 × 10, 1 × 10) = (-15, 10), then gets an impulse of
            // (-10, 1); the hat flies left whatever the facing.
            hatRigidbody2d.velocity = new Vector2(-1.5f + hatRigidbody2d.velocity.x, 1) * 10;
            hatRigidbody2d.AddForce(new Vector2(0, 1) + -Vector2.right * 10, ForceMode2D.Impulse);
            // Lets ThrowHeadAnimation set its trigger from the next physics step on.
            canThrowHead = true;
        }

        public void ThrowHatAnimation()
        {
            DetectPlayer(hatThrowDistance);

            if (playerDetector && hasHat)
            {
                float nextXDetectPosition = playerDetector.transform.position.x + hatThrowDistance;
                // A player at x 5 with the skeleton at x 15 passes, since 5 + 13 = 18 ≥ 15.
                if (nextXDetectPosition >= transform.position.x)
                {
                    skeletonAnimator.SetTrigger ("ThrowHat");
                    // Cleared right after the trigger, so the hat throw animation starts once.
                    hasHat = false;
                }
            }
        }

        public void ThrowHead ()
        {
            GameObject head =  Instantiate(HeadGameObject, transform.position, Quaternion.identity) as GameObject;
            Rigidbody2D headRigidbody2d = head.GetComponent <Rigidbody2D>();
            headRigidbody2d.velocity = new Vector2(-1.5f + headRigidbody2d.velocity.x, 1) * 10;
            headRigidbody2d.AddForce(new Vector2(0, 1) + -Vector2.right * 10, ForceMode2D.Impulse);
            // Switches the animator to the headless idle straight after spawning the head.
            skeletonAnimator.SetTrigger ("NoHeadToIdle");
            StartCoroutine (DeadDelay ());
        }

        public void ThrowHeadAnimation()
        {
            DetectPlayer(headThrowDistance);

            if (playerDetector && hasHead && canThrowHead)
            {
                float nextXDetectPosition = playerDetector.transform.position.x + hatThrowDistance;
                if (nextXDetectPosition >= transform.position.x)
                {
                    skeletonAnimator.SetTrigger ("ThrowHead");
                    hasHead = false;
                }
            }
        }

        private IEnumerator DeadDelay ()
        {
            yield return new WaitForSeconds (1);
            skeletonAnimator.SetTrigger ("Dead");
        }

        public void IgnoreCollisionByDead()
        {
            // Stops forces from moving the body and turns its collider into a trigger, so it no
            // longer blocks other bodies.
            GetComponent <Rigidbody2D>().isKinematic = true;
            GetComponent <Collider2D> ().isTrigger = true;
        }

        protected override void Start ()
        {
            base.Start ();
            CanMove = false;
            skeletonAnimator = GetComponent <Animator>();
        }

        protected override void Update ()
        {
            // Clears CanMove every frame once the head is gone, which undoes any StartActivity
            // call.
            if (!hasHead)
            {
                CanMove = false;
            }

            base.Update ();
            GreetPlayer();
        }

        /// <summary>
        /// The throw checks run on the physics step, not once per frame.
        /// </summary>
        private void FixedUpdate ()
        {
            ThrowHatAnimation ();
            ThrowHeadAnimation ();
        }
    }
}
