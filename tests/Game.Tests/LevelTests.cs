using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.Extensions;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles;
using Assets.BelnoFen.Scripts.Controllers.Triggers;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Objects.Dynamic;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// A level from its start: the spawn point with the player, the HUD and the weapons, moving in
    /// each environment, the camera, damage and death, and the exit.
    /// </summary>
    public class LevelTests : GameTest
    {
        private const int GroundLayer = 9;

        [Fact]
        public void LevelStartSpawnsThePlayerWithTheHudAndDefaultWeaponThenTheCampWeaponAndMount()
        {
            var axe = Weapon<WeaponAxeModel>("Axe");
            var mount = Character<MountModel>("a_tyrano", "Tyrano");
            mount.CurrentWeapon = Weapon<WeaponFireballModel>("Fireball").transform;
            var spawn = this.OpenLevel(axe.gameObject, mount.gameObject);
            var player = GameSessionModel.PlayerModel;

            Assert.Same(spawn.transform, player.transform.parent);
            Assert.Equal(spawn.transform.position, player.transform.position);
            Assert.Same(player, PlayerGUIController.Instance.Player);
            Assert.Equal("Stone", WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObject.Name);

            UnityHost.Frame();

            var riding = GameSessionModel.MountModel;
            Assert.Equal("Stone Axe", WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObject.Name);
            Assert.Same(axe.WeaponIcon, Field<Image>(PlayerGUIController.Instance, "playerWeaponIcon").sprite);
            Assert.False(player.gameObject.activeSelf);
            Assert.True(player.IsRidingMount);
            Assert.Equal("a_tyrano(Clone)", riding.name);
            Assert.Same(spawn.transform, riding.transform.parent);
            Assert.Same(riding.transform, Camera.main.GetComponent<CameraMovementController>().Target);
            Assert.Equal("Fireball(Clone)", WeaponManager.Instance.MountWeaponGameObject.name);
            riding.DataObject.TakeDamage(30);
            UnityHost.Frame();
            Assert.Equal(70, Field<Slider>(PlayerGUIController.Instance, "hpSlider").value);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void RightAndLeftMoveAndFaceTheirWayAndAJumpRisesThenFallsBack()
        {
            var player = this.StartLevel();
            var body = player.MovementController.PlayerRigidbody2D;

            UnityHost.Press(KeyCode.RightArrow);
            UnityHost.Frames(2);
            Assert.True(body.velocity.x > 0);
            Assert.True(player.IsFacingRight);

            UnityHost.Release(KeyCode.RightArrow);
            UnityHost.Press(KeyCode.LeftArrow);
            UnityHost.Frames(2);
            Assert.True(body.velocity.x < 0);
            Assert.False(player.IsFacingRight);
            Assert.True(player.transform.localScale.x < 0);

            UnityHost.Release(KeyCode.LeftArrow);
            UnityHost.Press(KeyCode.C);
            UnityHost.Frames(3);
            Assert.True(body.velocity.y > 0);
            Assert.Equal(0, body.velocity.x);

            UnityHost.Release(KeyCode.C);
            UnityHost.Seconds(1);
            Assert.True(body.velocity.y < 0);
        }

        [Fact]
        public void SwampQuicksandIceAndWaterApplyTheirValuesAndTheSwampHurts()
        {
            var player = this.StartLevel();
            var movement = player.MovementController;
            var body = movement.PlayerRigidbody2D;

            UnityHost.Trigger(Thing<SwampEnvironment>().gameObject, player.gameObject, "OnTriggerStay2D");
            Assert.Equal(10, movement.MovementSpeed);
            Assert.Equal(-90, movement.GravityVelocity);
            UnityHost.Frame();
            Assert.Equal(99, player.DataObject.Health);

            UnityHost.Trigger(Thing<QuickSandEnvironment>().gameObject, player.gameObject, "OnTriggerStay2D");
            Assert.Equal(5, movement.MovementSpeed);
            Assert.Equal(-150, movement.GravityVelocity);

            // Ice keeps the momentum and gives the stronger jump it sets.
            var ice = Thing<EffectSlidingController>().gameObject;
            UnityHost.Collide(ice, player.gameObject, Vector2.up, "OnCollisionStay2D");
            UnityHost.Frame();
            body.velocity = new Vector2(12, 0);
            UnityHost.Press(KeyCode.C);
            UnityHost.Frames(2);
            Assert.Equal(12, body.velocity.x);
            Assert.True(body.velocity.y > 45);
            UnityHost.Release(KeyCode.C);
            UnityHost.Collide(ice, player.gameObject, Vector2.up, "OnCollisionExit2D");

            // The water edge sees the player's child collider; each crossing flips the state.
            var waterEdge = Thing<EnterToWaterTrigger>().gameObject;
            UnityHost.Trigger(waterEdge, player.GroundCheck.gameObject, "OnTriggerExit2D");
            UnityHost.Frame();
            Assert.True(movement.IsInWater);
            Assert.Equal(7, movement.MovementSpeed);
            Assert.Equal(1, body.drag);
            UnityHost.Trigger(waterEdge, player.GroundCheck.gameObject, "OnTriggerExit2D");
            UnityHost.Frame();
            Assert.Equal(12, movement.MovementSpeed);
            Assert.Equal(0, body.drag);
        }

        [Fact]
        public void SpringsBumpsAndMovingAndOneWayPlatformsActOnThePlayer()
        {
            var player = this.StartLevel();
            var body = player.MovementController.PlayerRigidbody2D;
            var spring = Thing<EffectJumpController>();
            spring.gameObject.AddComponent<Animator>();
            var platform = Thing<PlatformMovementController>().gameObject;
            var oneWay = Thing<ThroughPlatformController>().gameObject;
            UnityHost.Frame();

            body.velocity = Vector2.zero;
            UnityHost.Trigger(spring.gameObject, player.gameObject);
            Assert.True(body.velocity.y > 100);

            UnityHost.Collide(Thing<EffectBumpController>().gameObject, player.gameObject, -Vector2.right);
            Assert.True(body.velocity.x < 0);
            Assert.False(player.CanMove);
            UnityHost.Frame();
            Assert.True(player.CanMove);

            var height = player.transform.position.y;
            UnityHost.Collide(platform, player.gameObject, Vector2.up);
            UnityHost.Collide(oneWay, player.gameObject, Vector2.up);
            UnityHost.Frame();
            Assert.True(player.transform.position.y < height);
            Assert.Equal(1, body.gravityScale);

            UnityHost.Collide(oneWay, player.gameObject, Vector2.up, "OnCollisionExit2D");
            UnityHost.Frame();
            Assert.Equal(0, body.gravityScale);
        }

        [Fact]
        public void TheCameraFollowsThePlayerWithinTheBoundsAndFallingBelowThemKills()
        {
            var player = this.StartLevel();
            var camera = Camera.main.transform;

            player.transform.position = new Vector3(50, 20);
            UnityHost.Frame();
            Assert.Equal(50, camera.position.x);

            player.transform.position = new Vector3(150, 20);
            UnityHost.Frame();
            Assert.Equal(100, player.transform.position.x);
            Assert.Equal(75, camera.position.x, 3);

            player.transform.position = new Vector3(0, -10);
            UnityHost.Frame();
            Assert.True(player.DataObject.IsDead);
        }

        [Fact]
        public void HazardsProjectilesAndHungerLowerHealthTheHudBarFollowsAndDeathRestartsTheLevel()
        {
            var player = this.StartLevel();
            var bar = Field<Slider>(PlayerGUIController.Instance, "hpSlider");
            var spikes = Thing<SpikesModel>();
            spikes.Damage = 10;
            var campFire = Thing<CampFireModel>();
            campFire.Damage = 5;
            var projectile = Thing<LavaProjectile>();
            projectile.Damage = 20;

            UnityHost.Collide(spikes.gameObject, player.gameObject, Vector2.up);
            UnityHost.Collide(campFire.gameObject, player.gameObject, Vector2.up);
            UnityHost.Collide(projectile.gameObject, player.gameObject, Vector2.up);
            UnityHost.Frame();
            Assert.Equal(65, player.DataObject.Health);
            Assert.Equal(65, bar.value);
            Assert.True(projectile == null);
            Assert.False(player.CanMove);
            UnityHost.Seconds(0.3f);
            Assert.True(player.CanMove);

            UnityHost.Seconds(1.1f);
            Assert.Equal(64, player.DataObject.Health);
            Assert.Equal(64, bar.value);

            UnityHost.Trigger(Thing<EffectLavaDamageController>().gameObject, player.gameObject);
            Assert.Equal(0, bar.value);
            UnityHost.Frame();
            Assert.Equal("Level01", Application.loadedLevelName);
        }

        [Fact]
        public void TheExitCompletesTheNodeAddsPickedUpItemsToTheCampSavesPlaysVictoryAndLoadsTheMapLater()
        {
            var player = this.StartLevel();
            GameSessionModel.GameSlotId = 1;
            SaveGameDataContainer.CurrentNodeId = 5;
            UnityHost.Trigger(player.gameObject, Object.Instantiate(Weapon<WeaponAxeModel>("Axe").gameObject));

            UnityHost.Trigger(Thing<LevelExitController>().gameObject, player.gameObject);

            Assert.Equal(new[] { 5 }, SaveGameDataContainer.CompletedLevelsArray);
            Assert.Equal(1, SaveGameDataContainer.Weapons["Stone Axe"]);
            var save = XDocument.Load(Path.Combine(UnityHost.PersistentDataPath, "Saves", "save1.sav")).Root;
            Assert.Equal("5", save.Element("completed_levels").Value);
            Assert.Equal("Stone Axe", save.Element("weapons").Element("weapon").Element("Name").Value);
            var victory = UnityHost.PlayedSounds.Last();
            Assert.Same(DinocideMusicManager.Instance.gameObject, victory.Source.gameObject);
            Assert.False(victory.Loop);
            Assert.False(player.UpdateEnabled);

            UnityHost.Seconds(3.75f);
            Assert.Equal(string.Empty, Application.loadedLevelName);
            UnityHost.Seconds(0.1f);
            Assert.Equal("Map", Application.loadedLevelName);
        }

        [Fact]
        public void InTheAirAgainstAWallMovingIntoItOnlyEasesAwayUntilTheContactEnds()
        {
            var player = this.StartLevel();
            var body = player.MovementController.PlayerRigidbody2D;
            var wall = new GameObject("Wall");
            wall.AddComponent<BoxCollider2D>();
            player.transform.position = new Vector3(10, 20);

            UnityHost.Collide(player.gameObject, wall, -Vector2.right, "OnCollisionStay2D");
            UnityHost.Press(KeyCode.RightArrow);
            UnityHost.Frames(2);
            Assert.InRange(body.velocity.x, -0.1f, 0f);

            UnityHost.Collide(player.gameObject, wall, -Vector2.right, "OnCollisionExit2D");
            UnityHost.Frame();
            Assert.True(body.velocity.x > 10);
        }

        [Fact]
        public void TheHudBarBlinksAtFortyPercentOrLessAndStopsOnceHealthIsAbove()
        {
            var player = this.StartLevel();
            var fill = PlayerGUIController.Instance.transform.FindChildRecursive("Fill").gameObject;

            player.DataObject.TakeDamage(60);
            UnityHost.Seconds(0.3f);
            Assert.False(fill.activeSelf);

            player.EatFood(30);
            UnityHost.Seconds(0.5f);
            for (var frame = 0; frame < 30; frame++)
            {
                UnityHost.Frame();
                Assert.True(fill.activeSelf);
            }
        }

        [Fact]
        public void AMountNamedForAHazardIgnoresItAndOnlyPlesioOutlivesTheWaterEdge()
        {
            this.StartLevel();
            var tyrano = Object.Instantiate(Character<MountModel>("a_tyrano", "Tyrano"));
            var ankilo = Object.Instantiate(Character<MountModel>("a_ankilo", "Ankilo"));
            var plesio = Object.Instantiate(Character<MountModel>("a_plesio", "Plesio"));
            var swamp = Thing<SwampEnvironment>().gameObject;
            var waterEdge = Thing<EnterToWaterTrigger>().gameObject;

            UnityHost.Trigger(Thing<EffectLavaDamageController>().gameObject, tyrano.gameObject);
            UnityHost.Trigger(swamp, ankilo.gameObject, "OnTriggerStay2D");
            Assert.Equal(100, tyrano.DataObject.Health);
            Assert.Equal(12, ankilo.MovementController.MovementSpeed);
            Assert.False(swamp.GetComponent<Collider2D>().isTrigger);

            UnityHost.Trigger(waterEdge, plesio.GroundCheck.gameObject, "OnTriggerExit2D");
            UnityHost.Trigger(waterEdge, tyrano.GroundCheck.gameObject, "OnTriggerExit2D");
            Assert.False(plesio.DataObject.IsDead);
            Assert.True(tyrano.DataObject.IsDead);
        }

        /// <summary>
        /// The level scene as it opens, its Awakes run: the game started, the ground, the main camera
        /// with its bounds, the GUI camera, and the spawn point with the player, HUD and default
        /// weapon prefabs.
        /// </summary>
        private PlayerSpawn OpenLevel(GameObject campWeapon = null, GameObject campMount = null)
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
            spawnPoint.transform.position = new Vector3(10, 0);
            spawnPoint.SetActive(false);
            var spawn = spawnPoint.AddComponent<PlayerSpawn>();
            spawn.DefaultWeapon = Weapon<WeaponStoneModel>("Stone");
            spawn.PlayerPrefab = Character<PlayerModel>("a_player", "Player");
            spawn.GUIManagerPrefab = Hud();
            spawn.LevelMusic = MusicId.Level01;
            spawnPoint.SetActive(true);
            return spawn;
        }

        /// <summary>
        /// The level after its first frame, on foot; returns the player.
        /// </summary>
        private PlayerModel StartLevel()
        {
            this.OpenLevel();
            UnityHost.Frame();
            return GameSessionModel.PlayerModel;
        }

        /// <summary>
        /// The player or a mount prefab: tagged Player, both colliders that throwing needs, and a
        /// ground-check child whose collider is the one the water edge sees.
        /// </summary>
        private static T Character<T>(string name, string dataName)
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
            var groundCheck = Child<CircleCollider2D>(prefab.transform, "GroundCheck").gameObject;
            groundCheck.tag = "Player";
            groundCheck.transform.localPosition = new Vector3(0, -1);
            var model = prefab.AddComponent<T>();
            model.DataObject = new CharacterPlayer { Name = dataName, HealthMax = 100 };
            model.GroundCheck = groundCheck.transform;
            model.WhatIsGround = 1 << GroundLayer;
            return model;
        }

        /// <summary>
        /// A weapon prefab with its data and icon, where WeaponManager loads it from.
        /// </summary>
        private static T Weapon<T>(string name)
            where T : BaseWeaponModel
        {
            var prefab = UnityHost.NewPrefab(name);
            prefab.tag = "PlayerWeapon";
            prefab.AddComponent<Rigidbody2D>();
            prefab.AddComponent<BoxCollider2D>().isTrigger = true;
            prefab.AddComponent<WeaponController>();
            var weapon = prefab.AddComponent<T>();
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
        private static PlayerGUIController Hud()
        {
            var hud = UnityHost.NewPrefab("HUD");
            hud.AddComponent<Canvas>();
            hud.AddComponent<CanvasScaler>();
            var gui = hud.AddComponent<PlayerGUIController>();
            var bar = Child<Slider>(hud.transform, "HpBar");
            Child<Image>(bar.transform, "Fill");
            Child<Image>(hud.transform, "PlayerIcon");
            FieldOf(gui, "hpSlider").SetValue(gui, bar);
            FieldOf(gui, "gemsCounter").SetValue(gui, Child<Text>(hud.transform, "GemsCounter"));
            FieldOf(gui, "playerWeaponIcon").SetValue(gui, Child<Image>(hud.transform, "PlayerWeaponIcon"));
            FieldOf(gui, "mountWeaponIcon").SetValue(gui, Child<Image>(hud.transform, "MountWeaponIcon"));
            return gui;
        }

        private static T Child<T>(Transform parent, string name)
            where T : Component
        {
            var component = UnityHost.NewPrefab(name).AddComponent<T>();
            component.transform.SetParent(parent);
            return component;
        }

        /// <summary>
        /// A level object with a body and a collider, at the origin.
        /// </summary>
        private static T Thing<T>()
            where T : Component
        {
            var thing = new GameObject(typeof(T).Name);
            thing.AddComponent<Rigidbody2D>();
            thing.AddComponent<BoxCollider2D>();
            return thing.AddComponent<T>();
        }

        private static FieldInfo FieldOf(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)FieldOf(target, name).GetValue(target);
        }
    }
}
