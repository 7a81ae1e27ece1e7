/*
 * Assembles the Game scene in code for the example host. Build registers the pool factories first,
 * then creates each root object inactive, adds its components and fills their serialized fields by
 * name through Set. Last, it activates the roots in a fixed order, so every scene component wakes
 * with its fields already set. It returns a GameSceneObjects holding the camera, ship, texts,
 * buttons, toggles and spawners that the host reads and presses. Ship, Wave, Projectile and Enemy
 * build the player ship, the wave paths and the pooled objects from the smaller helpers Root,
 * Child, ButtonChild, Clip and Set.
 */
using System;
using System.Linq;
using Common;
using Game;
using Game.Bullets;
using Game.Components;
using Game.GameActions;
using Game.GameActions.AwakeActions;
using Game.GameActions.UpdateActions;
using Game.Level;
using Game.Ship.Enemy;
using Game.Ship.Enemy.Bosses;
using Game.Ship.Enemy.MovePatterns;
using Game.Ship.Player;
using Game.UI;
using Game.Weapons;
using Game.Weapons.Drone;
using General;
using General.AudioManager;
using General.Settings;
using Menu.UI;
using QuickPool;
using UnityEngine;
using UnityEngine.UI;

namespace GameScene
{
    /// <summary>
    /// What the loaded Game scene holds that a player sees or presses.
    /// </summary>
    public class GameSceneObjects
    {
        /// <summary>
        /// An orthographic camera at (0, 0, -10) with size 8, so the visible area spans y from -8
        /// to 8 around the origin.
        /// </summary>
        public Camera Camera;
        /// <summary>
        /// Ship is the Harpy, left inactive under the GameActions root until GameShipLoader
        /// switches it on; the three windows start hidden.
        /// </summary>
        public GameObject Ship, CompleteWindow, ExitWindow, SettingsWindow;
        public Text IntroText, ProgressText, CaptionText, MessageText, RewardText;
        public Button OpenLeaveButton, CloseLeaveButton, LeaveButton, OpenSettingsButton, CloseSettingsButton;
        public Button CompleteButton, DoubleButton, RussianButton, EnglishButton;
        public Toggle SoundsToggle, MusicToggle, CameraShakeToggle, DisplayCriticalToggle;
        /// <summary>
        /// Always three groups; indices 0, 1 and 2 feed the Missiles, Shield and Drones entries of
        /// the ship's PlayerPowerUpController.
        /// </summary>
        public CanvasGroup[] PowerUpIcons;
        public Image HittingScreen;
        /// <summary>
        /// Parent of the pooled InfoText messages; the host scans its TextMesh children each frame.
        /// </summary>
        public Transform InfoParent;
        public EnemySpawner EnemySpawner;
        public PowerUpSpawner PowerUpSpawner;
    }

    /// <summary>
    /// Does the engine's part of loading the Game scene: builds in code what the scene and the pools'
    /// prefabs hold, each object inactive until its fields are set, then activates the scene.
    /// </summary>
    public static class GameSceneBuilder
    {
        /// <summary>
        /// Pools are registered before any object is built, so their factories exist by the time
        /// the roots are activated at the end.
        /// </summary>
        public static GameSceneObjects Build()
        {
            var s = new GameSceneObjects();
            RegisterPools();

            // Root returns an inactive object, so the camera's components stay asleep until the
            // final activation loop.
            var camera = Root("Main Camera", "MainCamera");
            // z = -10 puts the camera in front of the z = 0 plane that everything else is built
            // on.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            s.Camera = camera.AddComponent<Camera>();
            s.Camera.orthographicSize = 8f;
            // Added after the position is set: CameraShake records localPosition in Awake, which
            // runs at activation, so (0, 0, -10) becomes its rest position.
            camera.AddComponent<CameraShake>();

            var gameMode = Root("GameMode");
            gameMode.AddComponent<GameMode>();

            var audio = Root("AudioManager");
            // The music list holds a single clip, named Theme.
            Set(audio.AddComponent<AudioManager>(), ("_musics", new[] { Clip("Theme") }));

            var plugins = Root("PluginsBootstrapper");
            plugins.AddComponent<PluginsBootstrapper>();

            // The canvas: HUD, the pause buttons and the three windows.
            var canvas = Root("Canvas");
            // The spawner writes stage progress into this text; the host parses it as a number
            // followed by %.
            s.ProgressText = Child("StageProgress", canvas).AddComponent<Text>();
            s.HittingScreen = Child("HittingScreen", canvas).AddComponent<Image>();
            // The three groups must line up with the three entries of the power-up list built in
            // Ship.
            s.PowerUpIcons = new CanvasGroup[3];
            for (int i = 0; i < 3; i++)
            {
                s.PowerUpIcons[i] = Child("PowerUpIcon" + i, canvas).AddComponent<CanvasGroup>();
            }

            var intro = Child("BeginLevelText", canvas);
            s.IntroText = intro.AddComponent<Text>();
            // The shower sits on the text's own object, so when it deactivates that object the
            // intro text is hidden with it.
            var introShower = Set(intro.AddComponent<BeginLevelTextShower>(), ("_text", s.IntroText));

            // ButtonChild also attaches a click sound to every button it makes.
            s.OpenLeaveButton = ButtonChild("LeaveWindowButton", canvas);
            s.OpenSettingsButton = ButtonChild("SettingsButton", canvas);

            s.CompleteWindow = Child("CompleteWindow", canvas);
            s.CaptionText = Child("Caption", s.CompleteWindow).AddComponent<Text>();
            s.MessageText = Child("Message", s.CompleteWindow).AddComponent<Text>();
            s.RewardText = Child("Reward", s.CompleteWindow).AddComponent<Text>();
            s.CompleteButton = ButtonChild("CompleteButton", s.CompleteWindow);
            s.DoubleButton = ButtonChild("DoubleButton", s.CompleteWindow);
            // Build keeps the EndGameWindow component so it can hand it to GameActionsManager
            // below.
            var endGameWindow = Set(s.CompleteWindow.AddComponent<EndGameWindow>(), ("_captionText", s.CaptionText),
                ("_messageText", s.MessageText), ("_rewardText", s.RewardText), ("_completeButton", s.CompleteButton),
                ("_doubleButton", s.DoubleButton));

            s.ExitWindow = Child("ExitWindow", canvas);
            // The Yes and No buttons are also the leave and close-leave buttons that
            // GameMenuManager receives.
            s.LeaveButton = ButtonChild("YesButton", s.ExitWindow);
            s.CloseLeaveButton = ButtonChild("NoButton", s.ExitWindow);
            Set(s.ExitWindow.AddComponent<ExitWindow>(), ("_yesButton", s.LeaveButton), ("_noButton", s.CloseLeaveButton));

            s.SettingsWindow = Child("Settings", canvas);
            s.SoundsToggle = Child("Sounds", s.SettingsWindow).AddComponent<Toggle>();
            s.MusicToggle = Child("Music", s.SettingsWindow).AddComponent<Toggle>();
            s.CameraShakeToggle = Child("CameraShake", s.SettingsWindow).AddComponent<Toggle>();
            s.DisplayCriticalToggle = Child("DisplayCritical", s.SettingsWindow).AddComponent<Toggle>();
            s.RussianButton = ButtonChild("Russian", s.SettingsWindow);
            s.EnglishButton = ButtonChild("English", s.SettingsWindow);
            s.CloseSettingsButton = ButtonChild("CloseButton", s.SettingsWindow);
            // Each string names a field of the target component; Set passes that name on to
            // Engine.SetField.
            Set(s.SettingsWindow.AddComponent<SettingsWindow>(), ("_clickSound", Clip("Click")),
                ("_soundsToggle", s.SoundsToggle), ("_musicToggle", s.MusicToggle),
                ("_cameraShakeToggle", s.CameraShakeToggle), ("_displayCritToogle", s.DisplayCriticalToggle),
                ("_russianLanguageButton", s.RussianButton), ("_englishLanguageButton", s.EnglishButton));

            // Child objects start active, so the windows are switched off here; when the canvas
            // wakes they stay hidden.
            foreach (var window in new[] { s.CompleteWindow, s.ExitWindow, s.SettingsWindow })
            {
                window.SetActive(false);
            }

            // MainMenuWindowsManager is handed the same three windows.
            Set(canvas.AddComponent<MainMenuWindowsManager>(),
                ("_windows", new[] { s.CompleteWindow, s.ExitWindow, s.SettingsWindow }));
            Set(canvas.AddComponent<GameMenuManager>(), ("_openLeaveWindowButton", s.OpenLeaveButton),
                ("_closeLeaveWindowButton", s.CloseLeaveButton), ("_openSettingsButton", s.OpenSettingsButton),
                ("_closeSettingsButton", s.CloseSettingsButton));
            // Placed at world (0, 2, 0), two units above the centre of the camera's view.
            s.InfoParent = Child("InfoMessages", canvas).transform;
            s.InfoParent.position = new Vector3(0f, 2f, 0f);
            var infoMessages = Set(canvas.AddComponent<InfoMessages>(), ("_parent", s.InfoParent));

            // Spawners with their wave paths and enemies.
            var level = Root("Level");
            // Three grouping children of Level; effects serves as parent for HP bars, explosions,
            // critical text and power-ups alike.
            Transform enemies = Child("Enemies", level).transform, bullets = Child("Bullets", level).transform;
            Transform effects = Child("Effects", level).transform;
            // Each Wave call takes tier, ship count, time between ships, ship speed and the pool
            // flag, then one float array per child path; the first path starts at (-5.5, 9), one
            // unit above the top edge of the size-8 view.
            var wavePaths = new[]
            {
                Wave(level, 1, 5, 0.7f, 6f, false, new[] { -5.5f, 9f, -2f, 5f, 2f, 3f, 4f, 6f, -1f, 7f, -6f, 4f }),
                Wave(level, 1, 6, 0.6f, 6f, false, new[] { 5.5f, 9f, 2f, 5f, -2f, 3f, -4f, 6f, 1f, 7f, 6f, 4f },
                    new[] { -5.5f, 9f, -2f, 4f, 2f, 2f, 6f, 3f }),
                Wave(level, 1, 4, 0.5f, 5f, true, new[] { -1.5f, 9f, -1.5f, 3f, -4.5f, 1f, -7f, 2f },
                    new[] { 1.5f, 9f, 1.5f, 3f, 4.5f, 1f, 7f, 2f }, new[] { -3f, 9f, -3f, 4f, -6f, 2f, -8f, 3f },
                    new[] { 3f, 9f, 3f, 4f, 6f, 2f, 8f, 3f }),
                Wave(level, 2, 8, 0.4f, 7f, false, new[] { 0f, 9f, -3.5f, 5f, 3.5f, 3f, -3.5f, 1f, 0f, 4f, 6f, 6f })
            };
            var wavePathProvider = Set(level.AddComponent<WavePathProvider>(), ("_wavePaths", wavePaths));
            // Tier 1 lists Enemy_Scout and tier 2 Enemy_Raider, the same names as the enemy pools
            // registered in RegisterPools.
            var enemyProvider = Set(level.AddComponent<EnemyProvider>(), ("_enemyTiers", new[]
            {
                new EnemyTier { Tier = 1, enemy = new[] { new GameObject("Enemy_Scout") } },
                new EnemyTier { Tier = 2, enemy = new[] { new GameObject("Enemy_Raider") } }
            }));
            // Every parent the spawner needs is one of the three Level children.
            s.EnemySpawner = Set(level.AddComponent<EnemySpawner>(), ("_bossAudioClip", Clip("BossTheme")),
                ("_stageProgressText", s.ProgressText), ("_enemiesParent", enemies), ("_hpBarsParent", effects),
                ("_explosionParent", effects), ("_critTextParent", effects), ("_bulletsParent", bullets),
                ("_wavePathProvider", wavePathProvider), ("_enemyProvider", enemyProvider));
            // Spawn delay 6 and chance 100, with effects as the parent of the spawned pickups.
            s.PowerUpSpawner = Set(level.AddComponent<PowerUpSpawner>(), ("_spawnDelay", 6f), ("_spawnChance", 100f),
                ("_powerUpParent", effects));

            // The ships the loader chooses from: here the Harpy alone, inactive until loaded.
            var loader = Root("GameActions");
            // The ship's own active flag stays off after it is moved under GameActions, so
            // activating that root does not wake it.
            s.Ship = Ship(bullets, s.PowerUpIcons, s.HittingScreen);
            s.Ship.transform.SetParent(loader.transform);
            var shipLoader = Set(loader.AddComponent<GameShipLoader>(),
                ("_ships", new[] { new GameShip { Name = "Harpy", Ship = s.Ship, CriticalBonus = 2, CatchBonus = 10 } }));
            // GameActionsManager gets every piece it drives: the ship loader, the intro shower,
            // both spawners, the end window, info messages and the stage-end clip.
            Set(loader.AddComponent<GameActionsManager>(), ("_gameShipLoader", shipLoader),
                ("_beginLevelTextShower", introShower), ("_enemySpawner", s.EnemySpawner),
                ("_powerUpSpawner", s.PowerUpSpawner), ("_endGameWindow", endGameWindow),
                ("_infoMessages", infoMessages), ("_stageEndAudioClip", Clip("StageEnd")));

            // Scene objects wake in this order; GameActionsManager last, as it starts the level.
            foreach (var root in new[] { camera, gameMode, audio, plugins, canvas, level, loader })
            {
                // Activating a root also wakes its children whose own flag is on; the hidden
                // windows and the ship stay asleep.
                root.SetActive(true);
            }

            return s;
        }

        /// <summary>
        /// Builds the player ship as an inactive root tagged Player, with two orbiting drones,
        /// blaster and missile mount points, and the controllers for movement, shooting, life and
        /// power-ups.
        /// </summary>
        private static GameObject Ship(Transform bullets, CanvasGroup[] icons, Image hittingScreen)
        {
            var ship = Root("Harpy", "Player");
            // y = -6 puts the ship two units above the bottom edge of the size-8 view.
            ship.transform.position = new Vector3(0f, -6f, 0f);
            ship.AddComponent<SpriteRenderer>();
            ship.AddComponent<CircleCollider2D>().radius = 0.5f;
            Child("Shield", ship);
            // Local offsets: the blasters sit 0.3 left and right and 0.6 forward; the missile
            // point sits 0.3 forward on the centre line.
            var blasterPoints = new[] { Child("BlasterLeft", ship, -0.3f, 0.6f).transform, Child("BlasterRight", ship, 0.3f, 0.6f).transform };
            var missilePoints = new[] { Child("MissilePoint", ship, 0f, 0.3f).transform };
            for (int i = 0; i < 2; i++)
            {
                var drone = Child("Drone" + i, ship);
                drone.AddComponent<SpriteRenderer>();
                Set(drone.AddComponent<Drone>(), ("_shotSound", Clip("DroneShot")), ("_bulletsParent", bullets));
                // Angles 0 and π put the two drones on opposite sides of their orbit.
                drone.AddComponent<DroneOrbit>().currentAngle = i * Mathf.PI;
            }

            ship.AddComponent<SpaceshipManager>();
            ship.AddComponent<SpaceshipController>();
            // Set returns the component typed as its argument, so Point can be assigned on the
            // same line.
            Set(ship.AddComponent<BlasterWeapon>(), ("_bulletsParent", bullets), ("_shotSound", Clip("Blaster"))).Point = blasterPoints;
            Set(ship.AddComponent<MissilesWeapon>(), ("_bulletsParent", bullets), ("_shotSound", Clip("Missile"))).Point = missilePoints;
            ship.AddComponent<SpaceshipShooter>();
            // The player is invulnerable for 1.5 after a hit; the canvas's HittingScreen image is
            // passed in as _hittingScreen.
            Set(ship.AddComponent<PlayerLiveController>(), ("_playerHit", Clip("PlayerHit")),
                ("_shieldDestroy", Clip("ShieldDestroy")), ("_hittingScreen", hittingScreen), ("_invulnerabilityTime", 1.5f));
            // Icon order follows EPowerUpType: icons[0] is Missiles, icons[1] Shield, icons[2]
            // Drones.
            Set(ship.AddComponent<PlayerPowerUpController>(), ("_takeSound", Clip("PowerUp")), ("_powerUps", new[]
            {
                new PowerUpInfo { CanvasGroup = icons[0], Type = EPowerUpType.Missiles },
                new PowerUpInfo { CanvasGroup = icons[1], Type = EPowerUpType.Shield },
                new PowerUpInfo { CanvasGroup = icons[2], Type = EPowerUpType.Drones }
            }));
            return ship;
        }

        /// <summary>
        /// A wave path; each child path is given as x, y pairs of its points.
        /// </summary>
        private static WavePath Wave(GameObject level, int tier, int shipCount, float timeBetween, float shipSpeed,
            bool childsIsPool, params float[][] childPaths)
        {
            // The wave path is a new child of Level, and its points become children of the wave
            // path's own object.
            var wave = Child("WavePath", level).AddComponent<WavePath>();
            wave.Tier = tier;
            wave.ShipCount = shipCount;
            wave.TimeBetween = timeBetween;
            wave.ShipSpeed = shipSpeed;
            wave.RotationByPath = true;
            wave.PathChildsIsPool = childsIsPool;
            // Shot chance grows with tier: 5 for tier 1, 10 for tier 2. Shot times stay between 3
            // and 5.
            wave.ShootingData = new ShootingData { ShotChance = 5 * tier, ShotTimeMin = 3f, ShotTimeMax = 5f };
            // Each array is read in pairs, so 12 values give 6 points named Point at those local
            // positions; integer halving drops an odd last value, so 9 values give 4 points.
            wave.ChildPaths = Array.ConvertAll(childPaths, xy => new WaveChildPath
            {
                PathPoints = Enumerable.Range(0, xy.Length / 2)
                    .Select(p => Child("Point", wave.gameObject, xy[2 * p], xy[2 * p + 1]).transform).ToArray()
            });
            return wave;
        }

        /// <summary>
        /// The pools and the prefabs they make: tags and colliders as the scripts expect, no art.
        /// </summary>
        private static void RegisterPools()
        {
            // Each factory builds a fresh inactive object per call: player shots are tagged Bullet
            // and enemy shots EnemyBullet, with the speed and collider radius given.
            PoolsManager.Register("Small Shot", () => Projectile<Bullet>("Small Shot", "Bullet", 12f, 0.15f));
            PoolsManager.Register("Missiles", () => Projectile<MissilesBullet>("Missiles", "Bullet", 8f, 0.2f));
            PoolsManager.Register("Phlegm", () => Projectile<Bullet>("Phlegm", "EnemyBullet", 5f, 0.15f));
            PoolsManager.Register("SkulBossBullet", () => Projectile<Bullet>("SkulBossBullet", "EnemyBullet", 6f, 0.2f));
            // The names match the tier objects listed for EnemyProvider; the radii are 0.5 and
            // 0.6.
            PoolsManager.Register("Enemy_Scout", () => Enemy("Enemy_Scout", 0.5f));
            PoolsManager.Register("Enemy_Raider", () => Enemy("Enemy_Raider", 0.6f));
            // A bare TextMesh, the component the host reads under InfoParent.
            PoolsManager.Register("InfoText", () =>
            {
                var text = Root("InfoText");
                text.AddComponent<TextMesh>();
                return text;
            });
            // Effect pools make bare inactive objects; the foreach variable is fresh on each pass,
            // so every factory keeps its own name.
            foreach (var name in new[] { "EnemyExplosion", "CriticalDamage", "SkullBombHitExplosion", "SkullBombExlposion" })
            {
                PoolsManager.Register(name, () => Root(name));
            }

            // One pool per enum value, named after it: PowerUp_Missiles, PowerUp_Shield,
            // PowerUp_Drones.
            foreach (EPowerUpType type in Enum.GetValues(typeof(EPowerUpType)))
            {
                string name = "PowerUp_" + type;
                PoolsManager.Register(name, () =>
                {
                    var powerUp = Root(name, "PowerUp");
                    powerUp.AddComponent<CircleCollider2D>().radius = 0.4f;
                    powerUp.AddComponent<PowerUpComponent>();
                    return powerUp;
                });
            }

            // The four coloured bosses share one build: the Enemy tag, a radius 1.2 collider, and
            // a shot point one unit below the centre.
            foreach (var name in new[] { "RedBoss", "YellowBoss", "PinkBoss", "GreenBoss" })
            {
                PoolsManager.Register(name, () =>
                {
                    var boss = Root(name, "Enemy");
                    boss.AddComponent<CircleCollider2D>().radius = 1.2f;
                    Set(boss.AddComponent<EnemyShooting>(), ("_shotPoint", Child("ShotPoint", boss, 0f, -1f).transform));
                    boss.AddComponent<BaseBoss>();
                    return boss;
                });
            }

            // The skull boss has two levels: the untagged root that the factory returns, and a
            // Skull child that carries the Enemy tag, the collider and the script, which receives
            // the root as _poolRoot.
            PoolsManager.Register("SkulBoss", () =>
            {
                var root = Root("SkulBoss");
                var skull = Child("Skull", root);
                skull.tag = "Enemy";
                skull.AddComponent<CircleCollider2D>().radius = 1.5f;
                // x = -1 and 1 give one shot point on each side, 1.2 below the skull.
                var shotPoints = new[] { -1f, 1f };
                Set(skull.AddComponent<SkullBoss>(), ("_poolRoot", root), ("_shotSound", Clip("SkullShot")),
                    ("_shotPoints", Array.ConvertAll(shotPoints, x =>
                    {
                        var point = Child("ShotPoint", skull, x, -1.2f).transform;
                        // A z rotation of 180 ± 25 turns each point's up vector down and outward:
                        // 155 degrees for the left point aims down-left, 205 for the right aims
                        // down-right.
                        point.rotation = Quaternion.Euler(0f, 0f, 180f + 25f * x);
                        return point;
                    })));
                return root;
            });
            PoolsManager.Register("SkulBossBomb", () =>
            {
                // The Enemy tag and the 0.4 collider sit on the root; the Sprite child is an empty
                // object.
                var bomb = Root("SkulBossBomb", "Enemy");
                Child("Sprite", bomb);
                bomb.AddComponent<CircleCollider2D>().radius = 0.4f;
                Set(bomb.AddComponent<SkullBossBomb>(), ("_impactClip", Clip("Impact")));
                return bomb;
            });
        }

        /// <summary>
        /// The constraint to Bullet lets one helper build both plain shots and missiles, each with
        /// _speed set by name.
        /// </summary>
        private static GameObject Projectile<T>(string name, string tag, float speed, float radius) where T : Bullet
        {
            var bullet = Root(name, tag);
            bullet.AddComponent<CircleCollider2D>().radius = radius;
            Set(bullet.AddComponent<T>(), ("_speed", speed));
            return bullet;
        }

        /// <summary>
        /// Builds an enemy with the Enemy tag, a sprite, a collider of the given radius, and an
        /// HpBar child scaled to a tenth of its height. It also carries life and wave-path
        /// movement, plus a shot point half a unit up in local space.
        /// </summary>
        private static GameObject Enemy(string name, float radius)
        {
            var enemy = Root(name, "Enemy");
            enemy.AddComponent<SpriteRenderer>();
            enemy.AddComponent<CircleCollider2D>().radius = radius;
            var hpBar = Child("HpBar", enemy);
            hpBar.AddComponent<SpriteRenderer>();
            hpBar.transform.localScale = new Vector3(1f, 0.1f, 1f);
            Set(enemy.AddComponent<LiveController>(), ("_exposionClips", new[] { Clip("Explosion") }),
                ("_impactClip", Clip("Impact")), ("_hpBar", hpBar.transform));
            enemy.AddComponent<WavePathMove>();
            Set(enemy.AddComponent<EnemyShooting>(), ("_shotPoint", Child("ShotPoint", enemy, 0f, 0.5f).transform));
            return enemy;
        }

        /// <summary>
        /// A root object, inactive until the scene (or the pool) activates it.
        /// </summary>
        private static GameObject Root(string name, string tag = null)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            // With no tag given, the object's current tag is written back, so it stays unchanged.
            go.tag = tag ?? go.tag;
            return go;
        }

        /// <summary>
        /// Child objects start active and wake only with their root; the position is set after
        /// parenting, so x and y are relative to the parent.
        /// </summary>
        private static GameObject Child(string name, GameObject parent, float x = 0f, float y = 0f)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        private static Button ButtonChild(string name, GameObject parent)
        {
            // Every button gets a ButtonUiSound with a Click clip.
            var button = Child(name, parent).AddComponent<Button>();
            Set(button.gameObject.AddComponent<ButtonUiSound>(), ("_soundOnClick", Clip("Click")));
            return button;
        }

        /// <summary>
        /// Each call makes a new clip with only its name set, so two calls with the same name give
        /// two separate clips.
        /// </summary>
        private static AudioClip Clip(string name) => new AudioClip { name = name };

        /// <summary>
        /// Sets the scene-set fields by name, as Unity does when it loads the scene.
        /// </summary>
        private static T Set<T>(T component, params (string Name, object Value)[] fields)
        {
            // Fields are applied in argument order, and the component itself is returned for
            // chaining.
            foreach (var field in fields)
            {
                Engine.SetField(component, field.Name, field.Value);
            }

            return component;
        }
    }
}
