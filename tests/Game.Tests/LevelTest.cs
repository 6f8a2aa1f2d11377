using System;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// Base of the tests played in a level: the level scene as it opens and the prefabs it spawns.
    /// </summary>
    public abstract class LevelTest : GameTest
    {
        protected const int GroundLayer = 9;

        /// <summary>
        /// The level scene as it opens, its Awakes run: the game started, the ground, the main camera
        /// with its bounds, the GUI camera, and the spawn point at that place with the player, HUD and
        /// default weapon (a stone unless given) prefabs.
        /// </summary>
        protected PlayerSpawn OpenLevel(Vector3 spawnPosition, BaseWeaponModel defaultWeapon = null, GameObject campWeapon = null, GameObject campMount = null)
        {
            this.StartGame();
            GameSessionModel.CurrentSceneId = "Level01";
            GameSessionModel.CampWeapon = campWeapon;
            GameSessionModel.CampMount = campMount;

            var ground = new GameObject("Ground") { layer = GroundLayer };
            ground.transform.position = new Vector3(0, -1);
            ground.AddComponent<BoxCollider2D>().size = new Vector2(400, 1);
            var bounds = new GameObject("CameraBounds").AddComponent<BoxCollider2D>();
            bounds.transform.position = new Vector3(0, 40);
            bounds.size = new Vector2(200, 100);
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<CameraMovementController>().CameraBounds = bounds;
            var guiCamera = new GameObject("GUI Camera");
            guiCamera.AddComponent<Camera>();
            guiCamera.AddComponent<GUICameraSingletone>();
            guiCamera.AddComponent<ScreenStateWatcher>();
            guiCamera.AddComponent<PixelPerfectWatcher>();

            var spawnPoint = new GameObject("PlayerSpawn");
            spawnPoint.transform.position = spawnPosition;
            spawnPoint.SetActive(false);
            var spawn = spawnPoint.AddComponent<PlayerSpawn>();
            spawn.DefaultWeapon = defaultWeapon ?? Weapon<WeaponStoneModel>("Stone");
            spawn.PlayerPrefab = Character<PlayerModel>("a_player", "Player");
            spawn.GUIManagerPrefab = Hud();
            spawn.LevelMusic = MusicId.Level01;
            spawnPoint.SetActive(true);
            return spawn;
        }

        /// <summary>
        /// The player or a mount prefab: tagged Player, both colliders that throwing needs, and a
        /// ground-check child whose collider is the one the water edge sees, standing on the ground layer.
        /// </summary>
        protected static T Character<T>(string name, string dataName, float health = 100)
            where T : PlayerModel
        {
            var prefab = UnityHost.NewPrefab(name);
            prefab.tag = "Player";
            prefab.AddComponent<SpriteRenderer>();
            prefab.AddComponent<Animator>();
            prefab.AddComponent<Rigidbody2D>();
            prefab.AddComponent<BoxCollider2D>();
            prefab.AddComponent<CircleCollider2D>();
            prefab.AddComponent<EffectBlinkController>();
            prefab.AddComponent<PlayerMovementController>().MovementSpeed = 12;
            var groundCheck = Child(prefab.transform, "GroundCheck", new Vector3(0, -1));
            groundCheck.AddComponent<CircleCollider2D>();
            groundCheck.tag = "Player";
            var model = prefab.AddComponent<T>();
            model.DataObject = new CharacterPlayer { Name = dataName, HealthMax = health };
            model.GroundCheck = groundCheck.transform;
            model.WhatIsGround = 1 << GroundLayer;
            return model;
        }

        /// <summary>
        /// A weapon prefab with its data and icon, where WeaponManager loads it from; a
        /// WeaponController moves it unless another controller is given.
        /// </summary>
        protected static T Weapon<T>(string name, string tag = "PlayerWeapon", Type controller = null)
            where T : BaseWeaponModel
        {
            var prefab = UnityHost.NewPrefab(name);
            prefab.tag = tag;
            prefab.AddComponent<Rigidbody2D>();
            prefab.AddComponent<BoxCollider2D>().isTrigger = true;
            prefab.AddComponent<SpriteRenderer>();
            var weapon = prefab.AddComponent<T>();
            prefab.AddComponent(controller ?? typeof(WeaponController));
            foreach (var field in new[] { typeof(T).GetField("DataObject"), typeof(T).GetField("WeaponIcon") })
            {
                field.SetValue(weapon, Activator.CreateInstance(field.FieldType));
            }

            UnityHost.AddResource("Prefabs/PlayerWeapons/" + name, prefab);
            return weapon;
        }

        /// <summary>
        /// The HUD prefab with the children PlayerGUIController finds and the fields its inspector sets.
        /// </summary>
        protected static PlayerGUIController Hud()
        {
            var hud = UnityHost.NewPrefab("HUD");
            hud.AddComponent<Canvas>();
            hud.AddComponent<CanvasScaler>();
            var gui = hud.AddComponent<PlayerGUIController>();
            var bar = Child<Slider>(hud.transform, "HpBar");
            Child<Image>(bar.transform, "Fill");
            Child<Image>(hud.transform, "PlayerIcon");
            SetField(gui, "hpSlider", bar);
            SetField(gui, "gemsCounter", Child<Text>(hud.transform, "GemsCounter"));
            SetField(gui, "playerWeaponIcon", Child<Image>(hud.transform, "PlayerWeaponIcon"));
            SetField(gui, "mountWeaponIcon", Child<Image>(hud.transform, "MountWeaponIcon"));
            return gui;
        }

        /// <summary>
        /// A level object with a body and a collider, at the origin.
        /// </summary>
        protected static T Thing<T>()
            where T : Component
        {
            var thing = new GameObject(typeof(T).Name);
            thing.AddComponent<Rigidbody2D>();
            thing.AddComponent<BoxCollider2D>();
            return thing.AddComponent<T>();
        }
    }
}
