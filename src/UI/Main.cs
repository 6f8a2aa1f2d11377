using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    /// <summary>
    /// The persistent 'main' behaviour. It keeps a single instance alive across scenes and initializes the game.
    /// </summary>
    public class Main : MonoBehaviour
    {
        public GameObject[] EggsArray = new GameObject[5];
        public GameObject[] WeaponsArray = new GameObject[2];

        private int currentMountIndex;
        
        private int currentWeaponIndex;


        public static Main Instance { get; private set; }

        public void FinishLevel()
        {
            // Game completed a saved node.
            SaveGameDataContainer.LevelIsFinished = true;
            // The level is marked finished and recorded before saving, so the save includes it;
            // camp items are added before Save and cleared only after.
            SaveGameDataContainer.CompletedLevelsArray.Add( SaveGameDataContainer.CurrentNodeId );
            GameSessionModel.AddItemsToCamp();
            SaveGameUtility.Save();
            GameSessionModel.ClearCampItems();
            DinocideMusicManager.Instance.PlayMusicById( MusicId.Victory );
            // The player is halted and its controls locked, so nothing moves during the 3.8 s wait
            // before the map loads.
            GameSessionModel.PlayerModel.MovementController.PlayerRigidbody2D.velocity = Vector3.zero;
            GameSessionModel.PlayerModel.UpdateEnabled = false;
            GameSessionModel.PlayerModel.CanMove = false;
            GameSessionModel.PlayerModel.CanJump = false;
            GameSessionModel.PlayerModel.Starving = false;
            // A mount is optional, so it is frozen only when one exists.
            if (GameSessionModel.MountModel != null)
            {
                GameSessionModel.MountModel.MovementController.PlayerRigidbody2D.velocity = Vector3.zero;
                GameSessionModel.MountModel.UpdateEnabled = false;
                GameSessionModel.MountModel.CanMove = false;
                GameSessionModel.MountModel.CanJump = false;
                GameSessionModel.MountModel.Starving = false;
            }
            // Loading of the "Map" scene is deferred until the victory music has played.
            StartCoroutine( WaitForEndOfSound() );
        }


        /// <summary>
        /// Helper hook that is triggered each time the application focus changes
        /// </summary>
        /// <param name="focus">True if focused, false if unfocused</param>
        public void OnApplicationFocus(bool focus)
        {
            Global.IsFocused = focus;
            // The pause state is recomputed each time focus changes, using the new IsFocused
            // value.
            PauseManager.Update();
        }

        /// <summary>
        /// Called when the application is quit (usually by pressing alt+f4)
        /// </summary>
        public void OnApplicationQuit()
        {
            // Shared resources are released when the process exits.
            Global.VirtualFileSystemProvider.Dispose();
            AudioSystem.Instance.Dispose();
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        private void Awake()
        {
            // Singleton behaviour, if the instance is already instanced, destroy the extra object and return
            if (Instance != null)
            {
                // A copy of this object comes with every scene that holds it; only the first
                // survives, and it runs InitGame only once.
                Destroy( gameObject );
                return;
            }

            // This must happen before Instance is set, so the instance persists through LoadLevel
            // calls.
            DontDestroyOnLoad( gameObject );

            Instance = this;

            // Initialize the game
            GameInitialization.InitGame();
        }

        private void DevFunction()
        {
            // Debug key: spawn the next egg
            if (UnityEngine.Input.GetKeyDown(KeyCode.F1) )
            {
                // Spawns on the mount if there is one, otherwise on the player; this needs a
                // PlayerModel in the scene.
                Vector3 eggSpawn = (GameSessionModel.MountModel!= null)?GameSessionModel.MountModel.transform.position:GameSessionModel.PlayerModel.transform.position;
                Instantiate(EggsArray[currentMountIndex], eggSpawn , Quaternion.identity); 
                currentMountIndex ++;
                // The spawn index cycles through the array, so repeated F1 presses go through each
                // egg in turn.
                if (currentMountIndex >= EggsArray.Length)
                        currentMountIndex = 0;
            }

            // Debug key: spawn the next weapon
            if (UnityEngine.Input.GetKeyDown (KeyCode.F2))
                {
                Vector3 weaponSpawn = (GameSessionModel.MountModel!= null)?GameSessionModel.MountModel.transform.position:GameSessionModel.PlayerModel.transform.position;
                Instantiate(WeaponsArray[currentWeaponIndex], weaponSpawn , Quaternion.identity); 
                currentWeaponIndex ++;

                if (currentWeaponIndex >= WeaponsArray.Length)
                    currentWeaponIndex = 0;
            }

            // Debug key: toggle the UI camera
            if (UnityEngine.Input.GetKeyDown(KeyCode.F3))
            {
                Debug.Log("Show/hide UI.");
                SceneSingleton<GUICameraSingletone>.Instance.GUICamera.enabled = !SceneSingleton<GUICameraSingletone>.Instance.GUICamera.enabled;
            }


            // Debug key: set the player's health
            if (UnityEngine.Input.GetKeyDown(KeyCode.F4))
            {
                GameSessionModel.PlayerModel.DataObject.Health = 100f;
            }

            // Debug key: finish the level
            if (UnityEngine.Input.GetKeyDown(KeyCode.F5))
            {
                // F5 runs the full level-finish path, including save and scene load.
                FinishLevel();
            }
        }

        private void Update()
        {
            DevFunction();
        }

        private IEnumerator WaitForEndOfSound()
        {
            // Wait till the end of the sound FX
            yield return new WaitForSeconds( 3.8f );

            // Load the new scene
            Application.LoadLevel( "Map" );
        }
    }
}
