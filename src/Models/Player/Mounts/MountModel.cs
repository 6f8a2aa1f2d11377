/*
 * Runs a rideable mount on top of the player model. Attack fires the scene's mount weapon on
 * Ability_A with a one-second cooldown, and plays sound and animation only if the weapon left the
 * session's mount CanAttack set. Once the mount is dead, Respawn reactivates the stored player
 * object at the mount's position. It also hands the camera, GUI and session state back to that
 * player and destroys the mount. Start registers the mount in the session and begins periodic
 * starving, while Self and the camp sprites serve the ICampItem contract.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
    public class MountModel : PlayerModel, ICampItem
    {
        /// <summary>
        /// The mount's own one-second cooldown between Ability_A presses, set by AttackDelay and
        /// separate from the session's CanAttack flag.
        /// </summary>
        private bool canAttackAgain = true;

        private Animator mountAnimator;

        public Animator MountAnimator
        {
            get
            {
                return this.mountAnimator;
            }
        }

        public Sprite ItemCampAvailableSprite;
        public Sprite ItemCampNotAvailableSprite;

        private Sprite mountweaponIcon;

        public Sprite MountWeaponIcon
        {
            get
            {
                // Read fresh on every access from the current weapon's model, so it follows weapon
                // changes.
                this.mountweaponIcon = this.CurrentWeapon.GetComponent<BaseWeaponModel>().AbstractWeaponDataObjectIcon;
                return this.mountweaponIcon;
            }
        }

        public override void Attack()
        {
            base.Attack();

            // Fires only on an Ability_A key-down; in any other frame the attacking animation is
            // cleared.
            if (GameInput.IsGameKeyDown(GameKey.Ability_A, true))
            {
                if (this.CurrentWeapon == null)
                {
                    return;
                }

                if (!this.canAttackAgain)
                {
                    return;
                }

                // The scene's mount weapon object decides whether a shot happens, and it may clear
                // GameSessionModel.MountModel.CanAttack, which the check below reads.
                SceneSingleton<WeaponManager>.Instance.MountWeaponGameObject.GetComponent<BaseWeaponModel>().Fire(this.gameObject, this.CurrentWeapon, this.IsFacingRight);
                
				// Names other than Ankilo and Tyrano play no sound here, though the animation is
				// still set.
				if (GameSessionModel.MountModel.CanAttack)
				{
					switch (DataObject.Name)
					{
						case "Ankilo":
							AudioSystem.PlaySound(SoundWeapon.a_ankilo_attack);
							break;
						case "Tyrano":
							AudioSystem.PlaySound(SoundWeapon.a_tyrano_attack);
							break;
					}

					gameObject.GetComponent<Animator>().SetBool("isAttacking", true);
				}

				// The cooldown starts after every key-down that reaches the weapon, whether or not
				// the weapon fired.
				StartCoroutine(AttackDelay(1f));
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("isAttacking", false);
            }
        }

        public override void Respawn()
        {
            if (this.DataObject.IsDead)
            {
                // The rider is found by this exact child name under the mount's parent.
                var playerGameObject = this.transform.parent.FindChild("a_player(Clone)").gameObject;
                playerGameObject.SetActive(true);

                var player = playerGameObject.GetComponent<PlayerModel>();

				// Started on the global CoroutineManager because this mount is destroyed below,
				// and destroying it would stop a coroutine run on the mount itself.
				GlobalSingleton<CoroutineManager>.Instance.StartUnityCoroutine(() =>
				{
					return player.ImmortalityCoroutin(1.5f);
				});

                player.MovementController.IsInWater = this.MovementController.IsInWater;
                playerGameObject.transform.position = this.transform.position;
                // The rider comes back with half its maximum health, for example 50 of 100.
                player.DataObject.Health = player.DataObject.HealthMax * 0.5f;

                GameSessionModel.PlayerModel.IsRidingMount = false;
                PlayerGUIController.Instance.Player = player;
                PlayerGUIController.Instance.SetHealthBarStyle();
                PlayerGUIController.Instance.SetDefaultMountWeaponIcon();
                UnityEngine.Camera.main.GetComponent<CameraMovementController>().Target = playerGameObject.transform;

                // Drops the mount from the session's items before the object is destroyed.
                GameSessionModel.RemoveItem(this);

                Destroy(this.gameObject);
            }
        }

        protected override void Start()
        {
            // Does not call the base Start; it sets up only what the mount needs.
            this.blinkController = GetComponent<EffectBlinkController>();
            GameSessionModel.MountModel = this;
            Starving = true;
            // Calls Starve by name every starveSpeedInSec seconds, the first time after one
            // second.
            InvokeRepeating("Starve", 1f, this.starveSpeedInSec);
            this.mountAnimator = this.GetComponent<Animator>();
        }

        public GameObject Self
        { 
            get
            {
                return this.gameObject;
            }
        }

        public Sprite GetItemCampAvailableSprite()
        {
            return this.ItemCampAvailableSprite;
        }

        public Sprite GetItemCampNotAvailableSprite()
        {
            return this.ItemCampNotAvailableSprite;
        }

        private IEnumerator AttackDelay(float time)
        {
            this.canAttackAgain = false;
            yield return new WaitForSeconds(time);
            this.canAttackAgain = true;
        }

    }
}
