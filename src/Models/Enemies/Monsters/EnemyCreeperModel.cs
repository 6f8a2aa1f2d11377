/*
 * Makes the Creeper enemy stay still, spray thorn projectiles whenever its health changes, and
 * burst into a last thorn spray when it dies. Start reads the thorn count from the thorn prefab's
 * weapon data. Update sets the PlayerDetected trigger while a player is in range and SetActive has
 * not run. SpreadThorns is subscribed to the data object's HealthChanged event while the creeper
 * is enabled. Die only starts the explosion, and removal is left to Deathrattle; SetActive and
 * Deathrattle are public and are not called here.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Utilities;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyCreeperModel : EnemyModel
    {

        public GameObject CreepThorn;
        private BaseWeaponModel thornWeaponModel;

        private SpriteRenderer creepSpriteRenderer;

        private bool detected;

        private float detectRadius = 10;

        private float thornsQty;

        private float thornsOffsetX = 1f;
        private float thornsOffsetY = .05f;
        private float thornsSpeed = 100f;
        /// <summary>
        /// Group size for the thorn drift in SpreadThorns; Deathrattle replaces it with a random
        /// whole value.
        /// </summary>
        private int divider = 3;

        public void SetActive ()
        {
            detected = true;
            CanMove = true;
            // Shrinks the detection radius from 10 to 2 once the creeper is active.
            detectRadius = 2;
        }

        /// <summary>
        /// Spawns thornsQty thorns, each rotated 90 degrees and pushed with an impulse that shifts
        /// a little from one thorn to the next.
        /// </summary>
        private void SpreadThorns (float amount)
        {
            if (!CreepThorn)
            {
                Debug.LogWarning ("Thorn Game Object not assigned!");
                Debug.Break ();
            }

            // Starts at minus the x offset, so the first thorn's x offset is -1 + 0.2 = -0.8 with
            // the default offset of 1.
            float nextXThornPosition = -thornsOffsetX;
            float nextYThornPosition = 0.0f;

            for (int i = 0; i < thornsQty; i++)
            {
                // The spawn point is one sprite height above the creeper's position.
                GameObject addThorns =
                    Instantiate(CreepThorn, new Vector3(transform.position.x,
                                                        transform.position.y +
                                                        creepSpriteRenderer.bounds.size.y),
                                Quaternion.identity) as GameObject;
                addThorns.transform.Rotate(new Vector3 (0, 0, 1), 90);
                Rigidbody2D thornsRigidBody = addThorns.GetComponent <Rigidbody2D>();

                // Integer division splits the thorns into groups of the divider size; with divider
                // 3, i 0 to 5 drift x by +0.2 and later ones by -0.2, while y drifts by the y
                // offset and turns negative from i 3 onwards.
                nextXThornPosition += i / divider > 1 ? -0.2f : 0.2f;
                nextYThornPosition += i / divider >= 1 ? -thornsOffsetY : thornsOffsetY;

                // Impulse is (x offset plus or minus 0.1 random, y offset + 1.2) times the thorns'
                // speed.
                thornsRigidBody.AddForce (new Vector2
                {
                    x = nextXThornPosition + MathUtilities.RandomFloat (-0.1f, 0.1f) ,
                    y = nextYThornPosition + 1.2f
                } * thornsSpeed , ForceMode2D.Impulse);
            }
        }

        protected override void Start ()
        {
            base.Start ();
            CanMove = false;
            thornWeaponModel = CreepThorn.GetComponent <BaseWeaponModel>();
            creepSpriteRenderer = GetComponent <SpriteRenderer>();
            // Reads the prefab's projectile count once, as the default number of thorns in each
            // spray.
            thornsQty = thornWeaponModel.AbstractWeaponDataObject.ProjectilesQty;
        }

        protected override void Update ()
        {
            base.Update ();
            DetectPlayer (detectRadius);
            // The trigger is set again every frame while the player stays in range, until
            // SetActive sets detected.
            if (playerDetector && !detected)
            {
                animator.SetTrigger ("PlayerDetected");
            }
        }

        /// <summary>
        /// Overrides the base removal: a dead creeper explodes once instead, and Deathrattle
        /// destroys it 0.3 seconds after it is called.
        /// </summary>
        public override void Die ()
        {
            if (DataObject.IsDead && !isDying)
            {
                isDying = true;
                CanMove = false;
                Explode ();
            }
        }

        public void Deathrattle ()
        {
            // Sets up the final burst: 10 thorns, tighter offsets, and a tenth of the default
            // speed.
            divider = (int) MathUtilities.RandomFloat (2, 4);
            thornsQty = 10;
            thornsOffsetX = .1f;
            thornsOffsetY = .1f;
            thornsSpeed = 10f;
            // With the 0.1 offset, the first thorn's x offset is -0.1 + 0.2 = 0.1.
            SpreadThorns(0);
            // Removes the creeper 0.3 seconds after the burst.
            Destroy (gameObject, 0.3f);
        }

        private void OnEnable ()
        {
            // Health changes spray thorns only while the creeper is enabled, because OnDisable
            // removes this handler.
            DataObject.HealthChanged += SpreadThorns;
        }

        private void OnDisable ()
        {
            DataObject.HealthChanged -= SpreadThorns;
        }
    }
}
