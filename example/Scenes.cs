/*
 * Builds each scene and prefab in code. Register hands the scene builders and prefab factories to
 * SceneManager and Resources, and each builder makes its object trees with Make. Components are
 * attached with Add, and their fields are filled in the same call. Scripts are wired by references
 * that builders return to one another, and in two places by Engine.FindPath on a path an earlier
 * builder created, so the order of steps in BuildLevel matters. Each audio clip, texture and
 * material is a new named object made where it is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

namespace OBROVIK.Example
{
    /// <summary>
    /// The scenes and prefabs the scripts expect, wired as the Unity inspector had them. Clips,
    /// textures and materials are blank placeholders named after the art they stand for.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Scenes are registered as builder functions, and each prefab as a lambda that builds a
        /// fresh tree with its stats. The four items differ only in the values given to BuildItem;
        /// for example, shells carry power 6 and gas canisters 50.
        /// </summary>
        public static void Register()
        {
            SceneManager.Register("menu", BuildMenu);
            SceneManager.Register("level", BuildLevel);
            Resources.Register("m01", () => BuildM01(null, "m01", true));
            Resources.Register("m02", () => BuildM02(null, "m02"));
            Resources.Register("m03", () => BuildM03(null, "m03"));
            Resources.Register("m04", () => BuildM04(null, "m04"));
            Resources.Register("swarm_monster", BuildSwarmMonster);
            Resources.Register("item_gas_canister", () => BuildItem("item_gas_canister", Item.ItemType.GAS_CANISTER, 50));
            Resources.Register("item_shells", () => BuildItem("item_shells", Item.ItemType.SHELLS, 6));
            Resources.Register("item_wine_bottle", () => BuildItem("item_wine_bottle", Item.ItemType.WINE_BOTTLE, 10));
            Resources.Register("item_wine_carboy", () => BuildItem("item_wine_carboy", Item.ItemType.WINE_CARBOY, 30));
        }

        #region Helpers

        /// <summary>
        /// The object at PATH below parent (a new scene root when parent is null), each missing name
        /// on the way made; the last one is placed at the given local position.
        /// </summary>
        static GameObject Make(Transform parent, string path, float x = 0, float y = 0, float z = 0)
        {
            // The walk starts at parent. With a null parent the first name never matches, so each
            // such call makes a new root even when a root of that name already exists.
            Transform t = parent;
            foreach (string name in path.Split('/'))
            {
                // Find matches a direct child by name, so the path is resolved one level at a
                // time. Make(e, "FXContainer/blood_ps") after Make(e, "FXContainer/flies_ps")
                // reuses FXContainer and adds blood_ps beside flies_ps.
                Transform found = t == null ? null : t.Find(name);
                if (found == null)
                {
                    found = new GameObject(name).transform;
                    // With worldPositionStays false the new object keeps its local values under
                    // its parent; a null t leaves it at the scene root.
                    found.SetParent(t, false);
                }
                t = found;
            }
            // Only the last segment is placed. New intermediate objects stay at their parent's
            // origin, and an existing last segment is moved to the given position, which is zero
            // by default.
            t.localPosition = new Vector3(x, y, z);
            return t.gameObject;
        }

        /// <summary>
        /// An extension method, so builders can attach and configure a component in one expression.
        /// set runs once the component is attached, and the component is returned for storing or
        /// further wiring.
        /// </summary>
        static T Add<T>(this GameObject go, Action<T> set = null) where T : Component, new()
        {
            T component = go.AddComponent<T>();
            if (set != null) set(component);
            return component;
        }

        /// <summary>
        /// Each call makes a new clip, so two Clip("gate_open") calls give two distinct clips with
        /// the same name.
        /// </summary>
        static AudioClip Clip(string name)
        {
            return new AudioClip(name);
        }

        /// <summary>
        /// The same holds for textures: the player's bar_on and the cutscene camera's bar_on are
        /// separate objects.
        /// </summary>
        static Texture Tex(string name)
        {
            return new Texture(name);
        }

        static ParticleSystem PS(Transform parent, string path)
        {
            return Make(parent, path).Add<ParticleSystem>();
        }

        /// <summary>
        /// The ParticleSystem is added first, so the object already has one when BloodSplatterPS is
        /// attached.
        /// </summary>
        static BloodSplatterPS Blood(Transform parent, string path)
        {
            GameObject blood = Make(parent, path);
            blood.Add<ParticleSystem>();
            return blood.Add<BloodSplatterPS>();
        }

        /// <summary>
        /// A trigger cube with side size (4 unless given); its Trigger carries the action word.
        /// </summary>
        static Trigger MakeTrigger(Transform parent, string name, string action, float size = 4)
        {
            GameObject trigger = Make(parent, name);
            trigger.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(size, size, size); });
            return trigger.Add<Trigger>(t => t.action = action);
        }

        /// <summary>
        /// A hittable part of an enemy's ragdoll: tagged Enemy, a small sphere, a frozen body.
        /// </summary>
        static GameObject Bone(Transform parent, string name, float x, float y, float z)
        {
            // Each bone is tagged Enemy and gets a sphere of radius 0.2 plus its own
            // EnemyHittable, so bones can be hit one by one. The kinematic body keeps physics from
            // moving the pose.
            GameObject bone = Make(parent, name, x, y, z);
            bone.tag = "Enemy";
            bone.Add<SphereCollider>(c => c.radius = 0.2f);
            bone.Add<Rigidbody>(r => r.isKinematic = true);
            bone.Add<EnemyHittable>();
            return bone;
        }

        /// <summary>
        /// Props are tagged Hittable rather than Enemy, with a larger 0.4 sphere and an
        /// AudioSource. Callers add the renderer, effects and script.
        /// </summary>
        static GameObject Prop(Transform parent, string name, float x, float y, float z)
        {
            GameObject prop = Make(parent, name, x, y, z);
            prop.tag = "Hittable";
            prop.Add<SphereCollider>(c => c.radius = 0.4f);
            prop.Add<AudioSource>();
            return prop;
        }

        #endregion

        #region Menu

        static void BuildMenu()
        {
            // The menu scene is this one root with MainMenu and the source for its click clip.
            GameObject menu = Make(null, "menu");
            menu.Add<AudioSource>();
            menu.Add<MainMenu>(m => m.clickClip = Clip("menu_click"));
        }

        #endregion

        #region Level

        /// <summary>
        /// One of everything the scripts need. The HUD comes before the Player (its counters start
        /// first), the jail before cutscene02, and GAME's components last, once all they name exist.
        /// </summary>
        static void BuildLevel()
        {
            // GAME is made first, but its scripts are added at the end, once every object they
            // refer to exists.
            GameObject game = Make(null, "GAME");

            // HUD
            Transform hud = Make(null, "HUD").transform;
            // The score counter has six rolls and each ammo counter three.
            UICounter scoreCounter = Counter(hud, "score_counter", 6);
            UICounter currentAmmoCounter = Counter(hud, "current_ammo_counter", 3);
            UICounter totalAmmoCounter = Counter(hud, "total_ammo_counter", 3);
            GameObject pissBars = Bars(hud, "piss_bars", 10);
            Text message = Make(hud, "message").Add<Text>();
            // The menu and game_over start inactive. They are handed only as objects to
            // GameManagerToggleMenu and GameManagerGameOver below.
            GameObject menu = Make(hud, "menu");
            menu.SetActive(false);
            GameObject gameOver = Make(hud, "game_over");
            gameOver.SetActive(false);

            // The player follows the HUD because it takes the counters, bars and message text. The
            // PlayerMaster it returns goes to three GAME scripts.
            PlayerMaster playerMaster = BuildPlayer(scoreCounter, currentAmmoCounter, totalAmmoCounter, pissBars, message);

            // shared cutscene camera
            GameObject cam = Make(null, "cutscene_cam");
            cam.Add<Camera>();
            // A second set of 5 bars lives under piss_panel on the camera. The panel starts hidden
            // and the camera itself is switched off at the end of this block.
            GameObject cutscenePissBars = Bars(Make(cam.transform, "piss_panel").transform, "piss_bars", 5);
            cutscenePissBars.transform.parent.gameObject.SetActive(false);
            cam.Add<CSCamUI>(c => { c.pissBars = cutscenePissBars; c.levelOn = Tex("bar_on"); c.levelOff = Tex("bar_off"); });
            cam.Add<CameraSlingShot>();
            cam.SetActive(false);

            // The chophouse and church come before cutscene01, which takes both and finds
            // player_full_model inside the chophouse by path.
            Chophouse chophouse = BuildChophouse();
            Church church = BuildChurch();
            CutScene01 cutscene01 = BuildCutScene01(cam.GetComponent<Camera>(), chophouse, church);

            // BuildGate returns the bare gate, and its script is added here along with the clips.
            StreetGate01 streetGate01 = BuildGate(null, "street_gate01", 30, 0).Add<StreetGate01>(g =>
            {
                g.openClip = Clip("gate_open");
                g.closeClip = Clip("gate_close");
            });
            // The jail precedes cutscene02, which looks up jail/characters_container/m01 by path.
            Jail jail = BuildJail();
            Transform lamps = Make(null, "street_lights").transform;
            // Two lamps under street_lights, at x 35 and x 45, both 4 up and at z -5.
            StreetLight[] streetLights = { StreetLamp(lamps, "street_light01", 35, -5), StreetLamp(lamps, "street_light02", 45, -5) };
            // Both cutscenes share the one camera made above.
            CutScene02 cutscene02 = BuildCutScene02(cam.GetComponent<Camera>(), cutscene01, jail, streetGate01, streetLights);

            // The second gate's script is not kept; besides the clips it gets a UIMessage string.
            BuildGate(null, "street_gate02", 60, 0).Add<StreetGate02>(g =>
            {
                g.openClip = Clip("gate_open");
                g.closeClip = Clip("gate_close");
                g.UIMessage = "PRECISAS DAS CHAVES DO PORTÃO!";
            });

            // props
            GameObject plant = Prop(null, "plant", -5, 0.5f, 10);
            plant.Add<MeshRenderer>();
            PS(plant.transform, "debris_ps");
            plant.Add<Plant>(p => { p.vaseBreak = Clip("vase_break"); p.hitScore = 5; });
            GameObject mailbox = Prop(null, "mailbox", 5, 0.5f, 10);
            mailbox.Add<MeshRenderer>();
            mailbox.Add<MailBox>(m => { m.mailboxClip = Clip("mailbox_break"); m.hitScore = 5; });
            PS(mailbox.transform, "letters_ps");

            // enemies
            GameObject m04 = BuildM04(null, "m04_window");
            // The level's window enemy is retagged Character and placed in world space at (-20, 3,
            // 20).
            m04.tag = "Character";
            m04.transform.position = new Vector3(-20, 3, 20);
            BuildFliesMonster();
            BuildSwarm();
            // The spawner's trigger is the default 4-unit cube with action spawn; the spawner is
            // set to M02.
            GameObject spawner = Make(null, "monster_spawner", 20, 0, 30);
            MakeTrigger(spawner.transform, "spawn_trigger", "spawn");
            spawner.Add<MonsterSpawner>(s => s.enemyType = Enemy.EnemyType.M02);
            BuildSpawnDoor();

            // The bullet object stands in the level at (10, 1, 10) with power 10.
            GameObject bullet = Make(null, "bullet", 10, 1, 10);
            bullet.Add<SphereCollider>(c => c.radius = 0.05f);
            bullet.Add<Bullet>(b => b.bulletPower = 10);

            // GAME
            game.Add<GameManager>(g =>
            {
                g.currentStatus = GameManager.GameManagerStatus.CUTSCENE;
                g.startCutSceneName = "cutscene01";
            });
            game.Add<GameManagerGameOver>(g => g.panelGameOver = gameOver);
            game.Add<GameManagerGoToMenuScene>();
            game.Add<GameManagerRestartLevel>();
            game.Add<GameManagerToggleCursor>();
            game.Add<GameManagerToggleEvent>(g => g.playerMaster = playerMaster);
            game.Add<GameManagerToggleMenu>(g => g.menu = menu);
            game.Add<GameManagerTogglePlayer>(g => g.playerMaster = playerMaster);
            game.Add<GameManagerCutscene>();
            game.Add<TestGameOver>();
            game.Add<GameManagerToggleCutScene>(g =>
            {
                g.playerMaster = playerMaster;
                // The array keeps the build order, cutscene01 first.
                g.cutscenes = new CutScene[] { cutscene01, cutscene02 };
            });
        }

        /// <summary>
        /// A rolling counter: each roll shows its digit in valA, with valB one roll height away.
        /// </summary>
        static UICounter Counter(Transform parent, string name, int rolls)
        {
            // Rolls are named roll0 to roll(rolls-1); each has two Text children, valA and valB,
            // sized 20 by 30.
            GameObject counter = Make(parent, name);
            UICounter uiCounter = counter.Add<UICounter>();
            for (int i = 0; i < rolls; i++)
            {
                GameObject roll = Make(counter.transform, "roll" + i);
                roll.Add<UICounterRoll>();
                foreach (string val in new[] { "valA", "valB" })
                {
                    GameObject text = Make(roll.transform, val);
                    text.Add<Text>();
                    text.Add<RectTransform>(r => r.sizeDelta = new Vector2(20, 30));
                }
            }
            return uiCounter;
        }

        /// <summary>
        /// Bars are named bar0 onward with one RawImage each; the player's HUD gets 10 and the
        /// cutscene panel 5.
        /// </summary>
        static GameObject Bars(Transform parent, string name, int count)
        {
            GameObject bars = Make(parent, name);
            for (int i = 0; i < count; i++)
            {
                Make(bars.transform, "bar" + i).Add<RawImage>();
            }
            return bars;
        }

        static PlayerMaster BuildPlayer(UICounter scoreCounter, UICounter currentAmmoCounter, UICounter totalAmmoCounter,
            GameObject pissBars, Text message)
        {
            // The name Player is the path the typed commands use for the player, and its sphere of
            // radius 1 is the collider their contacts pass.
            GameObject player = Make(null, "Player", 0, 1, -20);
            player.tag = "Player";
            player.Add<SphereCollider>(c => c.radius = 1);
            player.Add<AudioSource>();
            PlayerMaster playerMaster = player.Add<PlayerMaster>();
            player.Add<PlayerHealth>();
            player.Add<PlayerMessage>(m => m.messageText = message);
            player.Add<PlayerShakeHead>();
            player.Add<PlayerInventory>();
            player.Add<FirstPersonController>();

            // FirstPersonCharacter holds the camera, and the shoot point, arms and weapons below
            // it move with it.
            Transform cam = Make(player.transform, "FirstPersonCharacter").transform;
            cam.gameObject.Add<Camera>();
            cam.gameObject.Add<CameraShake>();
            Make(cam, "shoot_from", 0, 0, 0.3f);
            GameObject arms = Make(cam, "arms");
            arms.Add<Animator>();
            arms.Add<PlayerAnim>();
            Make(arms.transform, "shotgun_mount");
            Make(arms.transform, "chainsaw_mount");

            Transform weapons = Make(cam, "WeaponsContainer").transform;
            GameObject shotgun = Make(weapons, "shotgun");
            GameObject shootLight = Make(shotgun.transform, "shoot_light");
            shootLight.Add<Light>();
            shootLight.Add<Animator>();
            PS(shotgun.transform, "FXContainer/sparks_ps");
            PS(shotgun.transform, "FXContainer/fire_ps");
            Transform shotgunFrom = Make(shotgun.transform, "shotgun_shoot_from", 0, 0, 0.3f).transform;
            shotgun.Add<Animation>();
            shotgun.Add<AudioSource>();
            // The shotgun starts with 6 loaded and 12 in total. The light and the muzzle point
            // made above are wired in here.
            Shotgun shotgunWeapon = shotgun.Add<Shotgun>(s =>
            {
                s.type = Weapon.WeaponType.SHOTGUN;
                s.ammo = 6;
                s.totalAmmo = 12;
                s.firePower = 100;
                s.shootLight = shootLight.GetComponent<Light>();
                s.shootFrom = shotgunFrom;
                s.shotgunFireClip = Clip("shotgun_fire");
                s.shotgunDoReloadClip = Clip("shotgun_do_reload");
                s.shotgunOpenBarrelsClip = Clip("shotgun_open_barrels");
                s.shotgunCloseBarrelsClip = Clip("shotgun_close_barrels");
                s.shotgunDryFireClip = Clip("shotgun_dry_fire");
            });

            GameObject chainsaw = Make(weapons, "chainsaw");
            Make(chainsaw.transform, "chainsaw_body/cahinsaw_engine_head");
            Transform chainsawFrom = Make(chainsaw.transform, "chainsaw_shoot_from").transform;
            chainsaw.Add<Animation>();
            chainsaw.Add<AudioSource>();
            // The chainsaw is marked continuous-fire, with fuel 100 and power 10.
            chainsaw.Add<Chainsaw>(c =>
            {
                c.type = Weapon.WeaponType.CHAINSAW;
                c.isContinuousFire = true;
                c.fuel = 100;
                c.firePower = 10;
                c.shootFrom = chainsawFrom;
            });

            GameObject canister = Make(weapons, "canister");
            canister.Add<AudioSource>();
            canister.Add<Rigidbody>(r => r.isKinematic = true);
            canister.Add<MeshRenderer>();
            canister.Add<SphereCollider>(c => c.radius = 0.1f);
            canister.Add<Canister>(c =>
            {
                c.type = Weapon.WeaponType.CANISTER;
                c.hitClip = Clip("canister_hit");
                c.pressureClip = Clip("canister_pressure");
                c.explodeClip = Clip("canister_explode");
            });

            // PlayerWeapon is added after the weapons, so it can start with the shotgun; it also
            // takes both ammo counters.
            player.Add<PlayerWeapon>(w =>
            {
                w.currentWeapon = shotgunWeapon;
                w.currentAmmoCounter = currentAmmoCounter;
                w.totalAmmoCounter = totalAmmoCounter;
            });
            player.Add<PlayerScore>(s => s.scoreCounter = scoreCounter);
            // The player starts at 50 with the 10-bar HUD set and its own on and off textures.
            player.Add<PlayerPiss>(p =>
            {
                p.playerPiss = 50;
                p.pissBars = pissBars;
                p.levelOn = Tex("bar_on");
                p.levelOff = Tex("bar_off");
            });
            player.Add<PlayerPause>();
            player.Add<PlayerPickupItem>();
            player.Add<PlayerInput>();
            return playerMaster;
        }

        static Chophouse BuildChophouse()
        {
            GameObject chophouse = Make(null, "chophouse");
            // The chophouse root is an 8 by 4 by 8 trigger box.
            chophouse.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(8, 4, 8); });
            chophouse.Add<AudioSource>();
            Transform interior = Make(chophouse.transform, "chophouse_interior").transform;

            GameObject flyKiller = Make(interior, "fly_killer", -2, 2, 0);
            flyKiller.Add<AudioSource>();
            PS(flyKiller.transform, "fx_container/shock_ps");
            PS(flyKiller.transform, "fx_container/blast_ps");
            Make(flyKiller.transform, "fly_killer_bars").Add<MeshRenderer>();
            flyKiller.Add<FlyElectroKiller>(f => { f.shockClip = Clip("fly_killer_shock"); f.blastClip = Clip("fly_killer_blast"); });

            GameObject light = Make(interior, "light", 0, 3, 0);
            GameObject bulb = Make(light.transform, "bulb");
            bulb.Add<Rigidbody>(r => r.isKinematic = true);
            bulb.Add<MeshRenderer>();
            Make(bulb.transform, "bulb_light").Add<Light>();
            Make(light.transform, "wire").Add<Rigidbody>(r => r.isKinematic = true);
            light.Add<ChophouseInteriorLight>(l => { l.lightOnTexture = Tex("bulb_on"); l.lightOffTexture = Tex("bulb_off"); });

            Make(interior, "wine_machine", 2, 1, 0);
            GameObject tv = Make(interior, "tv", 0, 2, -3);
            tv.Add<AudioSource>();
            Make(tv.transform, "tv_screen").Add<MeshRenderer>();
            tv.Add<ChophouseTV>(t =>
            {
                t.soccerClip = Clip("tv_soccer");
                t.whiteNoiseClip = Clip("tv_white_noise");
                t.soccerTexture = new Material("tv_soccer");
                t.whiteNoiseTexture = new Material("tv_white_noise");
            });
            Make(interior, "interiror_mesh");
            Make(interior, "door", 0, 1, 4).Add<Rigidbody>(r => r.isKinematic = true);
            GameObject playerFull = Make(interior, "player_full_model", 0, 0, 2);
            playerFull.Add<Animator>();
            Make(playerFull.transform, "player_full_root/weapon_hand_mount");
            Make(playerFull.transform, "player_full_root/glass_hand_mount");
            playerFull.Add<PlayerFull>();

            Transform fx = Make(chophouse.transform, "fx_container").transform;
            // Eleven effects share one fx_container, each an object with a ParticleSystem.
            foreach (string ps in new[] { "fire_ps", "smoke_ps", "sparks_ps", "flies_ps", "fire_explosion_ps", "smoke_explosion_ps",
                "debris_explosion_ps", "smoke_door_ps", "smoke_window_ps", "smoke_sparks_ps", "fire_door_ps" })
            {
                PS(fx, ps);
            }

            Transform exterior = Make(chophouse.transform, "chophouse_exterior").transform;
            Make(exterior, "pipe01", 4, 3, 4).Add<Animator>();
            GameObject streetBulb = Prop(exterior, "street_lightbulb", -4, 4, 5);
            Make(streetBulb.transform, "light").Add<Light>();
            streetBulb.Add<ChophouseLight>(l => l.hitScore = 5);

            // The chophouse's m03 is a copy at local (2, 0, -2), given a secondary weapon point
            // and switched off. The Chophouse script and cutscene01 both reach it through c.m03.
            GameObject m03 = BuildM03(chophouse.transform, "m03");
            m03.transform.localPosition = new Vector3(2, 0, -2);
            Transform secondary = Make(m03.transform, "m03_secondary_weapon").transform;
            M03 inkeeperMonster = m03.GetComponent<M03>();
            inkeeperMonster.isSecondaryAttack = true;
            inkeeperMonster.secondaryWeapon = secondary;
            m03.SetActive(false);

            // m03 is set inside this Add, so chophouse.m03 is already filled when BuildCutScene01
            // reads it.
            return chophouse.Add<Chophouse>(c =>
            {
                c.barrelsFireClip = Clip("barrels_fire");
                c.explosionClip = Clip("chophouse_explosion");
                c.m03 = inkeeperMonster;
            });
        }

        static Church BuildChurch()
        {
            // The church stands at (-40, 0, -40).
            GameObject church = Make(null, "church", -40, 0, -40);
            church.Add<AudioSource>();
            PS(church.transform, "fx_container/flies_ps");
            PS(church.transform, "fx_container/smoke_ps");
            Make(church.transform, "fx_container/white_light").Add<Light>();
            return church.Add<Church>(c => { c.bellClip = Clip("church_bell"); c.fliesbUZZClip = Clip("flies_buzz"); });
        }

        static CutScene01 BuildCutScene01(Camera cam, Chophouse chophouse, Church church)
        {
            GameObject cutscene = Make(null, "cutscene01");
            Transform t = cutscene.transform;
            cutscene.Add<Animator>();
            // Mounts 1 to 5 step one unit along x: blowfly mounts at height 2, camera mounts 4
            // units behind. cam_mount7 is added on its own.
            for (int i = 1; i <= 5; i++)
            {
                Make(t, "blowfly_mount" + i, i, 2, 0);
                Make(t, "cam_mount" + i, i, 2, -4);
            }
            Make(t, "cam_mount7", 0, 2, -5);
            Make(t, "balcony_wine_glass_mount", 1, 1, 1);
            Make(t, "balcony_wineglass2_mount", 2, 1, 1);
            Make(t, "weapon_container", -1, 1, 1);
            GameObject wineGlass = Make(t, "wine_glass", 1, 1, 1);
            GameObject wineGlass2 = Make(t, "wine_glass2", 2, 1, 1);

            GameObject fly = Make(t, "blowfly", 0, 2, 0);
            fly.Add<Animator>();
            fly.Add<AudioSource>();
            fly.Add<Fly>(f => { f.attackClip = Clip("fly_attack"); f.flyClip = Clip("fly_buzz"); });

            GameObject inkeeper = Make(t, "inkeeper", 2, 0, 0);
            inkeeper.Add<Animator>();
            Make(inkeeper.transform, "inkeeper_mesh").Add<MeshRenderer>();
            Transform root = Make(inkeeper.transform, "inkeeper_root").transform;
            Make(root, "inkeeper_head/inkeeper_eyes_mesh").Add<MeshRenderer>();
            PS(root, "inkeeper_head/flies_ps");
            Make(root, "inkeeper_rgt_arm/wine_rgt_hand_mount");
            Make(root, "inkeeper_lft_arm/wine_lft_hand_mount");
            Make(root, "blowfly_drop_mount", 0, 1, 0.5f);
            Inkeeper inkeeperScript = inkeeper.Add<Inkeeper>(k => k.M03Texture = Tex("m03_skin"));

            return cutscene.Add<CutScene01>(c =>
            {
                c.cutSceneCam = cam;
                c.fly = fly.GetComponent<Fly>();
                // Found by path inside the chophouse, so this works only after BuildChophouse.
                c.playerFull = Engine.FindPath("chophouse/chophouse_interior/player_full_model").GetComponent<PlayerFull>();
                c.inkeeper = inkeeperScript;
                c.inkeeperMonster = chophouse.m03;
                c.chophouse = chophouse;
                c.church = church;
                c.wineGlass = wineGlass.transform;
                c.wineGlass2 = wineGlass2.transform;
            });
        }

        static GameObject BuildGate(Transform parent, string name, float x, float z)
        {
            // The gate's two triggers are default 4-unit cubes. The close trigger starts inactive
            // and is listed in the open trigger's triggersToEnable.
            GameObject gate = Make(parent, name, x, 0, z);
            gate.Add<Animator>();
            gate.Add<AudioSource>();
            Trigger open = MakeTrigger(gate.transform, "trigger_open_gate", "open_gate");
            Trigger close = MakeTrigger(gate.transform, "trigger_close_gate", "close_gate");
            close.gameObject.SetActive(false);
            open.triggersToEnable = new System.Collections.Generic.List<Trigger> { close };
            return gate;
        }

        static Jail BuildJail()
        {
            GameObject jail = Make(null, "jail", 40, 0, 15);
            Transform t = jail.transform;
            jail.Add<Animator>();
            PS(t, "fx_container/door_open_ps");
            Make(t, "fx_container/office_light").Add<Light>();
            // The red light starts disabled, as does the doggy door's collider.
            Make(t, "fx_container/red_light").Add<Light>(l => l.enabled = false);
            GameObject mainLight = Make(t, "jail_main_light_mesh", 0, 3, 0);
            mainLight.Add<MeshRenderer>();
            Make(mainLight.transform, "main_light").Add<Light>();
            GameObject doggyDoor = Make(t, "jail_doggy_door_mesh", 3, 0, -3);
            doggyDoor.Add<BoxCollider>(c => c.enabled = false);
            doggyDoor.Add<Rigidbody>(r => r.isKinematic = true);
            // The jail's m01 is built with its weapon under characters_container, the path
            // cutscene02 looks up.
            GameObject m01 = BuildM01(Make(t, "characters_container").transform, "m01", true);
            m01.GetComponent<M01>().DEBUG = true;
            MakeTrigger(t, "office_trigger", "office");
            MakeTrigger(t, "alarm_trigger", "alarm");
            return jail.Add<Jail>();
        }

        static StreetLight StreetLamp(Transform lamps, string name, float x, float z)
        {
            GameObject lamp = Prop(lamps, name, x, 4, z);
            GameObject bulb = Make(lamp.transform, "bulb");
            // The bulb's material gets a yellow _EmissionColor.
            bulb.Add<MeshRenderer>().material.SetColor("_EmissionColor", Color.yellow);
            Make(bulb.transform, "lamp_light").Add<Light>();
            return lamp.Add<StreetLight>(l => { l.hitScore = 5; l.streetLampBlast = Clip("street_lamp_blast"); });
        }

        static CutScene02 BuildCutScene02(Camera cam, CutScene01 cutscene01, Jail jail, StreetGate01 gate, StreetLight[] lights)
        {
            GameObject cutscene = Make(null, "cutscene02", 40, 0, 0);
            Transform t = cutscene.transform;
            cutscene.Add<Animator>();
            Make(t, "blowfly_mount1", 0, 2, 1);
            Make(t, "blowfly_mount2", 0, 2, 6);
            // Three camera mounts, 4 units behind, stepping along x.
            for (int i = 1; i <= 3; i++)
            {
                Make(t, "cam_mount" + i, i, 2, -4);
            }
            Make(t, "player_full_mount", 0, 0, 3);
            GameObject outLight = Make(t, "out_light", 0, 4, 0);
            // The out light starts disabled.
            outLight.Add<Light>(l => l.enabled = false);

            GameObject fly = Make(t, "blowfly", 0, 2, 1);
            fly.Add<Animator>();
            fly.Add<AudioSource>();
            fly.Add<Fly>(f => { f.attackClip = Clip("fly_attack"); f.flyClip = Clip("fly_buzz"); });

            // the boss and the dog stand apart from the cutscene, which is switched off at its end
            Boss01 boss01 = BuildBoss(null, "boss01", 40, 8).Add<Boss01>(b => { b.DEBUG = true; b.attackPower = 20; b.scorePoints = 50; });
            Dog dog = BuildBoss(null, "dog", 43, 8).Add<Dog>(d => { d.DEBUG = true; d.attackPower = 10; d.scorePoints = 30; });

            return cutscene.Add<CutScene02>(c =>
            {
                c.cutSceneCam = cam;
                c.fly = fly.GetComponent<Fly>();
                // cutscene02 reuses the PlayerFull that cutscene01 found in the chophouse.
                c.playerFull = cutscene01.playerFull;
                c.boss01 = boss01;
                c.dog = dog;
                c.m01 = Engine.FindPath("jail/characters_container/m01").GetComponent<M01>();
                c.jail = jail;
                c.streetGates1 = gate;
                c.streetGate = gate;
                c.streetLights = lights;
                c.outLight = outLight.GetComponent<Light>();
            });
        }

        /// <summary>
        /// The boss's and the dog's body: a root bone, a head, the effects, an agent.
        /// </summary>
        static GameObject BuildBoss(Transform parent, string name, float x, float z)
        {
            // The root bone sits 1 up and the head 0.6 above it, so the head stands at 1.6 in the
            // body's space. The agent stops at 3, as in Body.
            GameObject boss = Make(parent, name, x, 0, z);
            boss.Add<Animator>();
            boss.Add<AudioSource>();
            boss.Add<NavMeshAgent>(a => a.stoppingDistance = 3);
            GameObject root = Bone(boss.transform, name + "_root", 0, 1, 0);
            Bone(root.transform, name + "_head", 0, 0.6f, 0);
            PS(boss.transform, "FXContainer/flies_ps");
            Blood(boss.transform, "FXContainer/blood_ps");
            return boss;
        }

        static void BuildFliesMonster()
        {
            // The flies monster has two hittable parts. The root and the flies_ps object under
            // swarm each carry the Enemy tag, a sphere (radius 0.3 and 0.5) and an EnemyHittable.
            GameObject flies = Make(null, "flies_monster", -30, 1, -10);
            flies.tag = "Enemy";
            flies.Add<AudioSource>();
            flies.Add<SphereCollider>(c => c.radius = 0.3f);
            flies.Add<EnemyHittable>();
            GameObject swarm = Make(flies.transform, "swarm");
            swarm.Add<AudioSource>();
            // The agent sits on the swarm child with speed 4, not on the root.
            swarm.Add<NavMeshAgent>(a => a.speed = 4);
            GameObject fliesPS = Make(swarm.transform, "flies_ps");
            fliesPS.tag = "Enemy";
            fliesPS.Add<ParticleSystem>();
            fliesPS.Add<SphereCollider>(c => c.radius = 0.5f);
            fliesPS.Add<Animator>();
            fliesPS.Add<Halo>();
            fliesPS.Add<EnemyHittable>();
            // The flies_blood_ps splatter is wired into FliesMonsterPS. splatter_ps is made beside
            // it and assigned to no field here.
            BloodSplatterPS splatter = Blood(flies.transform, "FXContainer/flies_blood_ps");
            fliesPS.Add<FliesMonsterPS>(f => f.bloodSplatterPS = splatter);
            Blood(flies.transform, "FXContainer/splatter_ps");
            flies.Add<FliesMonster>(f => { f.attackPower = 5; f.scorePoints = 5; f.shitSplattClip = Clip("shit_splatt"); });
        }

        static void BuildSwarm()
        {
            GameObject swarmTrigger = Make(null, "swarm_trigger", -40, 0, 30);
            // The trigger is made on a path under triggers_container with action swarm. The
            // monsters root stands 10 ahead with an empty monsters_container, set to waves of 3
            // and then 2.
            MakeTrigger(swarmTrigger.transform, "triggers_container/trigger01", "swarm");
            GameObject monsters = Make(swarmTrigger.transform, "swarm_monsters", 0, 0, 10);
            Make(monsters.transform, "monsters_container");
            monsters.Add<SwarmMonsters>(s => { s.firstWave = 3; s.secondWave = 2; });
            swarmTrigger.Add<SwarmTrigger>();
        }

        static void BuildSpawnDoor()
        {
            GameObject door = Make(null, "spawn_door", 20, 0, -30);
            door.Add<AudioSource>();
            door.Add<Animator>();
            Make(door.transform, "emission_mesh").Add<MeshRenderer>();
            // The door's spawn trigger has the default size; enemy_pos is one unit along z from
            // the door, which spawns M01.
            MakeTrigger(door.transform, "spawn_trigger", "spawn");
            Make(door.transform, "enemy_pos", 0, 0, 1);
            door.Add<SpawnDoor>(d =>
            {
                d.enemyToSpawn = Enemy.EnemyType.M01;
                d.openClip = Clip("door_open");
                d.closeClip = Clip("door_close");
            });
        }

        #endregion
    }
}
