/*
 * Sets up the player when the level starts, at this object's position. Awake adds a WeaponManager
 * with the default weapon, creates the player prefab as a child with no local offset or rotation,
 * and stores it in GameSessionModel.PlayerModel. It then creates the GUI controller and binds it
 * to that player. OnEnable starts the level music. Start then applies camp state: it collects the
 * camp weapon if one is set, and swaps the player for the camp mount if one is set. SetCampMount
 * reads playerModel, so it relies on Awake having run first.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI {
    public class PlayerSpawn : MonoBehaviour {

        [SerializeField]
        public BaseWeaponModel DefaultWeapon;

        public PlayerGUIController GUIManagerPrefab;

        public MusicId LevelMusic;

        public PlayerModel PlayerPrefab;

        private PlayerModel playerModel;

        private void Awake() {
            var weaponManager = gameObject.AddComponent<WeaponManager>();
            weaponManager.Init(DefaultWeapon);

            // Debug.Break only pauses the editor at the end of the frame, so this method keeps
            // running after the log.
            if (!PlayerPrefab) {
                Debug.Log("Player not assigned!");
                Debug.Break();
            }

            playerModel = Instantiate(PlayerPrefab);
            playerModel.transform.parent = gameObject.transform;

            playerModel.transform.localPosition = Vector3.zero;
            playerModel.transform.localRotation = Quaternion.identity;


            // SetCampMount later copies this layer onto the mount.
            playerModel.gameObject.layer = 8;

            GameSessionModel.PlayerModel = playerModel;


            if (!GUIManagerPrefab) {
                Debug.LogError("GUIManagerNotAssigned!");
                Debug.Break();
            }

            PlayerGUIController guimanager = Instantiate(GUIManagerPrefab);

            guimanager.Player = playerModel;
        }

        private void OnEnable() {
            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(LevelMusic);
        }

        /// <summary>
        /// Hides the player and puts the camp mount in its place at the player's position, parented
        /// under this spawn. It copies the player's layer and sorting layer so the mount draws the
        /// same way, and points the main camera at the mount. It records the mount's MountModel and
        /// switches the weapon manager to the mount weapon.
        /// </summary>
        private void SetCampMount() {
            playerModel.gameObject.SetActive(false);
            var mount =
                Instantiate(GameSessionModel.CampMount, playerModel.gameObject.transform.position, Quaternion.identity) as
                    GameObject;

            // GameSessionModel.PlayerModel is the same object Awake stored from playerModel, so
            // the flag is set on the now-hidden player.
            GameSessionModel.PlayerModel.IsRidingMount = true;

            mount.transform.SetParent(transform);
            mount.layer = playerModel.gameObject.layer;
            mount.GetComponent<Renderer>().sortingLayerName =
                playerModel.gameObject.GetComponent<Renderer>().sortingLayerName;
            CameraMovementController cameraMovementController = UnityEngine.Camera.main.GetComponent<CameraMovementController>();
            cameraMovementController.Target = mount.transform;

            GameSessionModel.MountModel = mount.GetComponent<MountModel>();

            SceneSingleton<WeaponManager>.Instance.SetMountWeapon();
        }

        private void Start() {
            GameObject weapon = GameSessionModel.CampWeapon;
            var mount = GameSessionModel.CampMount;

            if (weapon != null) {
                SceneSingleton<WeaponManager>.Instance.CollectWeapon(weapon.GetComponent<BaseWeaponModel>(), false);
            }

            // Mount handling runs after the weapon is collected, so SetMountWeapon sees the
            // collected weapon already in place.
            if (mount != null) {
                SetCampMount();
            }
        }
    }

    public class RendererFilterWatcher : MonoBehaviour {

    }
}
