/*
 * Tests of the menu scene and the level's flow: the menu buttons, the opening cutscene played
 * event by event or skipped with Escape, pausing, game over through health or a test key, and
 * restarting or leaving for the menu. MenuTests passes 0 to the base constructor and GameFlowTests
 * uses the default. GameFlowTests therefore begins inside the level's first cutscene unless a test
 * calls Play. AssertStartedPlaying and AssertGameOver hold the checks that several tests share.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

namespace OBROVIK.Tests
{
    public class MenuTests : LevelTest
    {
        /// <summary>
        /// Base argument 0 starts the test in the menu scene, where the menu object and its buttons
        /// live.
        /// </summary>
        public MenuTests() : base(0) { }

        [Fact]
        public void PlayClicksAndLoadsTheLevelAndExitQuits()
        {
            AudioSource menuSound = Get<AudioSource>("menu");
            // Exit only records a quit request, so the same test can still click Play; both clicks
            // play menu_click.
            Run("click menu ExitGame");
            Assert.True(Application.quitRequested);

            Run("click menu PlayGame");
            Assert.Equal(new[] { "menu_click", "menu_click" }, menuSound.played.ConvertAll(c => c.name));
            // PlayGame loads the level scene, whose GAME root must exist.
            Assert.Equal("level", SceneManager.GetActiveScene().name);
            Assert.NotNull(Engine.FindPath("GAME"));
        }
    }

    public class GameFlowTests : LevelTest
    {
        [Fact]
        public void TheLevelOpensInTheFirstCutscene()
        {
            // Without Play the level is left as it opens: cutscene status, window enemy and player
            // inactive, cutscene camera on, and blowfly00 set.
            Assert.Equal(GameManager.GameManagerStatus.CUTSCENE, Game.currentStatus);
            Assert.False(Find("m04_window").activeSelf);
            Assert.False(Find("Player").activeSelf);
            Assert.True(Get<CutScene01>("cutscene01").cutSceneCam.gameObject.activeSelf);
            Assert.Contains("blowfly00", Get<Animator>("cutscene01").triggers);
        }

        [Fact]
        public void TheFirstCutsceneRunsOnItsEventsToTheAngryPlayer()
        {
            CutScene01 scene = Get<CutScene01>("cutscene01");
            Transform glassMount = Util.FindChild(scene.playerFull.transform, "glass_hand_mount");
            // Events fire in the cutscene's order, each on the object whose animation sends it:
            // the scene, the fly, the inkeeper or the full player model.
            Event(scene, "blowfly00_done");
            Event(scene, "blowfly01_done");
            Event(scene.fly, "blowfly_intro_done");
            // The fly's intro end starts the TV's soccer clip.
            Assert.Contains(Get<ChophouseTV>("chophouse/chophouse_interior/tv").soccerClip,
                Get<AudioSource>("chophouse/chophouse_interior/tv").played);
            Event(scene, "blowfly02_done");
            Event(scene.inkeeper, "inkeeper_handle_wine_done");
            Event(scene, "attack_inkeeper_fly");
            Event(scene, "blowfly04_done");
            Event(scene.fly, "blowfly_attack");
            Event(scene.fly, "blowfly_attack_done");
            Event(scene, "blowfly05_done");
            Event(scene, "blast_fly_killer");
            Assert.False(scene.fly.gameObject.activeSelf);
            Event(scene.playerFull, "look_around_done");
            Assert.Contains("intro_possessed", Get<Animator>("cutscene01/inkeeper").triggers);
            // The wine glass goes from the hand mount to the balcony mount, and on the throw it
            // loses its parent.
            Event(scene.playerFull, "grab_wine_glass");
            Assert.Equal(glassMount, scene.wineGlass.parent);
            Event(scene.playerFull, "drop_wine_glass");
            Assert.Equal("balcony_wine_glass_mount", scene.wineGlass.parent.name);
            Event(scene.playerFull, "player_update_piss_ui");
            Assert.True(scene.cutSceneCam.GetComponent<CSCamUI>().pissVisible);
            Event(scene.inkeeper, "inkeeper_possessed_intro_done");
            Event(scene.playerFull, "player_throw_glass");
            Assert.Null(scene.wineGlass.parent);
            Event(scene.playerFull, "player_angry_done");
            // One engine frame after player_angry_done lets the cutscene's end take effect before
            // the shared checks run.
            Engine.Frame();

            AssertStartedPlaying();
        }

        [Fact]
        public void EscapeSkipsTheCutsceneToTheSameEndLightingTheChophouseOnce()
        {
            // Escape during the cutscene skips to the same end state as playing it through.
            Run("key Escape", "wait 0.1");
            AssertStartedPlaying();
            Assert.Equal(1, Get<ParticleSystem>("chophouse/fx_container/fire_ps").plays);
            Assert.Single(Get<AudioSource>("chophouse").played);

            // Calling End a second time must not restart the fire, so plays stays at 1.
            Get<CutScene01>("cutscene01").End();
            Assert.Equal(1, Get<ParticleSystem>("chophouse/fx_container/fire_ps").plays);
        }

        /// <summary>
        /// Checks shared by the played and the skipped cutscene; a timeSinceInit above zero shows
        /// the chophouse timer has started.
        /// </summary>
        static void AssertStartedPlaying()
        {
            Assert.Equal(GameManager.GameManagerStatus.PLAYING, Game.currentStatus);
            Assert.True(Find("Player").activeSelf);
            Assert.Equal(new Vector3(0, 0.5f, 2), Find("Player").transform.position);
            Assert.False(Find("cutscene01").activeSelf);
            Assert.True(Find("m04_window").activeSelf);
            Assert.True(Find("chophouse/m03").activeSelf);
            Assert.True(Get<ParticleSystem>("chophouse/fx_container/fire_ps").isPlaying);
            Assert.True(Field<float>(Get<Chophouse>("chophouse"), "timeSinceInit") > 0);
        }

        [Fact]
        public void EscapeWhilePlayingPausesAndAgainResumes()
        {
            Play();
            // Pausing stops time, disables player movement and arms animation, and frees the
            // cursor; the second Escape undoes each of these.
            Run("key Escape", "wait 0.02");
            Assert.True(Find("HUD/menu").activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Get<FirstPersonController>("Player").enabled);
            Assert.False(Arms.GetComponent<PlayerAnim>().enabled);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);

            Run("key Escape", "wait 0.02");
            Assert.False(Find("HUD/menu").activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Get<FirstPersonController>("Player").enabled);
            Assert.True(Arms.GetComponent<PlayerAnim>().enabled);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        }

        [Fact]
        public void HealthReachingZeroOrTheTestKeyEndsTheGame()
        {
            Play();
            Run("enter monster_spawner/spawn_trigger", "wait 0.05");
            // A bullet power of 100 makes one touch enough to kill the player.
            Get<Bullet>("bullet").bulletPower = 100;
            Run("enter bullet");
            Assert.True(Player.isDead);
            AssertGameOver();

            // After game over, Escape and enemy attack events must not log any engine errors.
            Run("wait 0.05", "key Escape");
            Event(Get<M03>("chophouse/m03"), "do_attack");
            M02 m02 = Get<M02>("m02(Clone)");
            Event(m02, "do_attack");
            Event(m02, "attack_done");
            Run("wait 0.1");
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void TheTestKeyEndsTheGame()
        {
            Play();
            // O ends the game without killing the player.
            Run("key O");
            Assert.False(Player.isDead);
            AssertGameOver();
        }

        /// <summary>
        /// Game over shows the game_over and menu panels and stops time.
        /// </summary>
        static void AssertGameOver()
        {
            Assert.True(Game.isGameOver);
            Assert.True(Find("HUD/game_over").activeSelf);
            Assert.True(Find("HUD/menu").activeSelf);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void RestartReloadsTheLevelAndGoToMenuLoadsTheMenu()
        {
            Play();
            GameObject oldGame = Find("GAME");
            // Restart destroys the old GAME root and reloads the level into its cutscene, so Play
            // is needed again before firing.
            Run("key O", "click GAME CallEventRestartLevel", "wait 0.1");
            Assert.True(oldGame == null);
            Assert.Equal("level", SceneManager.GetActiveScene().name);
            Assert.Equal(GameManager.GameManagerStatus.CUTSCENE, Game.currentStatus);
            Play();
            // One Mouse0 press after the reload must leave the shotgun's ammo at 5.
            Run("key Mouse0");
            Assert.Equal(5, Player.GetComponentInChildren<Shotgun>().ammo);

            // Going to the menu sets time scale back to 1 after game over stopped it.
            Run("key O", "click GAME CallEventGoToMenuScene");
            Assert.Equal("menu", SceneManager.GetActiveScene().name);
            Assert.NotNull(Engine.FindPath("menu"));
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
