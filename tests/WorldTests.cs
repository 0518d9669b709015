/*
 * Checks the level's world scripts by playing through them: the chophouse's warning and explosion,
 * breakable props and the score they add, both street gates, the jail with its cutscene and the
 * boss and dog that follow it, and stray bullets. Each test calls Play, then fires trigger volumes
 * with enter and exit, raises animation clip events with Event or the event command, and lets
 * timers run with wait. Checks read the HUD message text, the triggers each Animator has recorded,
 * emitted particle counts, Animator trigger lists and private fields fetched with Field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace OBROVIK.Tests
{
    public class WorldTests : LevelTest
    {
        /// <summary>
        /// Text of the HUD message label, where trigger scripts show their warnings.
        /// </summary>
        static string Message
        {
            get { return Get<Text>("HUD/message").text; }
        }

        /// <summary>
        /// Trigger names recorded on the Animator at that path; most tests check them with
        /// Contains, so earlier triggers on the same Animator do not matter.
        /// </summary>
        static List<string> Triggers(string path)
        {
            return Get<Animator>(path).triggers;
        }

        [Fact]
        public void TheChophouseWarnsInsideAndItsExplosionKillsThePlayerAndWrecksIt()
        {
            Play();
            // Entering the chophouse shows its warning, and leaving sets the message back to the
            // empty string.
            Run("enter chophouse");
            Assert.Equal("A TASCA ESTÁ A ARDER! AFASTA-TE!", Message);
            Run("exit chophouse");
            Assert.Equal(string.Empty, Message);

            Run("enter chophouse");
            Chophouse chophouse = Get<Chophouse>("chophouse");
            // Instead of waiting out the countdown, the deadline is moved to the private
            // timeSinceInit counter plus 1, so a 0.05 s wait is enough to set off the explosion
            // while the player is still inside.
            chophouse.timeToExplode = Field<float>(chophouse, "timeSinceInit") + 1;
            Run("wait 0.05");
            Assert.True(Player.isDead);
            Assert.True(Find("HUD/game_over").activeSelf);
            // The explosion leaves exactly these three interior children, in this order, and turns
            // the door into a free body pushed with a force of 1500.
            List<string> kept = new List<string>();
            foreach (Transform child in Find("chophouse/chophouse_interior").transform) kept.Add(child.name);
            Assert.Equal(new[] { "interiror_mesh", "door", "player_full_model" }, kept);
            Rigidbody door = Get<Rigidbody>("chophouse/chophouse_interior/door");
            Assert.False(door.isKinematic);
            Assert.Equal(1500f, door.forces[0].magnitude, 2);
            // The same blast turns off the street bulb and its light, starts the camera shake,
            // drops the pipe and emits 30 debris and 100 smoke particles.
            Assert.False(Find("chophouse/chophouse_exterior/street_lightbulb").activeSelf);
            Assert.False(Get<Light>("chophouse/chophouse_exterior/street_lightbulb/light").enabled);
            Assert.True(Field<bool>(Player.GetComponentInChildren<CameraShake>(), "isShaking"));
            Assert.Contains("pipe_fall", Triggers("chophouse/chophouse_exterior/pipe01"));
            Assert.Equal(30, Get<ParticleSystem>("chophouse/fx_container/debris_explosion_ps").emitted);
            Assert.Equal(100, Get<ParticleSystem>("chophouse/fx_container/smoke_explosion_ps").emitted);
        }

        [Fact]
        public void PropsBreakWhenHit()
        {
            Play();
            // One shotgun shot hides the plant at once, and the object itself is removed by the 2
            // s mark.
            Run("look plant", "key Mouse0");
            Assert.False(Get<MeshRenderer>("plant").enabled);
            Run("wait 2");
            Assert.Null(Engine.FindPath("plant"));

            // The mailbox survives 2 damage and breaks once 4 has been dealt, emitting 60 letters;
            // a second later it is destroyed, which Unity's overloaded == reports as null.
            Hittable mailbox = Get<Hittable>("mailbox");
            mailbox.TakeDamage(2);
            Assert.True(mailbox.GetComponent<MeshRenderer>().enabled);
            mailbox.TakeDamage(2);
            Assert.False(mailbox.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(60, Get<ParticleSystem>("mailbox/letters_ps").emitted);
            Run("wait 1");
            Assert.True(mailbox == null);

            // One point of damage makes a street light lose its bulb, and after these breaks the
            // six-roll score counter reads 000010.
            Get<Hittable>("street_lights/street_light01").TakeDamage(1);
            Run("wait 0.02");
            Assert.Null(Engine.FindPath("street_lights/street_light01/bulb"));
            Assert.Equal("000010", Get<UICounter>("HUD/score_counter").GetValue());

            // The chophouse's street bulb breaks the same way, turning off its light and
            // deactivating itself.
            Get<Hittable>("chophouse/chophouse_exterior/street_lightbulb").TakeDamage(1);
            Assert.False(Get<Light>("chophouse/chophouse_exterior/street_lightbulb/light").enabled);
            Assert.False(Find("chophouse/chophouse_exterior/street_lightbulb").activeSelf);
        }

        [Fact]
        public void StreetGate01OpensAndItsCloseTriggerPlaysTheJailCutscene()
        {
            Play();
            // The open trigger sets SG01_Open and switches itself off, so walking through it again
            // does not repeat the opening.
            Run("enter street_gate01/trigger_open_gate");
            Assert.Contains("SG01_Open", Triggers("street_gate01"));
            Assert.False(Find("street_gate01/trigger_open_gate").activeSelf);

            // The close trigger starts the jail cutscene: status becomes CUTSCENE, the Player
            // object is hidden and its full-body model stands at (40, 0, 3) while the cam01
            // trigger plays.
            Run("enter street_gate01/trigger_close_gate");
            Assert.Equal(GameManager.GameManagerStatus.CUTSCENE, Game.currentStatus);
            Assert.False(Find("Player").activeSelf);
            CutScene02 scene = Get<CutScene02>("cutscene02");
            Assert.True(scene.playerFull.gameObject.activeSelf);
            Assert.Equal(new Vector3(40, 0, 3), scene.playerFull.transform.position);
            Assert.Contains("cam01", Triggers("cutscene02"));
        }

        [Fact]
        public void TheJailCutsceneRunsToItsEndAndTheBossAndDogStart()
        {
            Play();
            Run("enter street_gate01/trigger_open_gate", "enter street_gate01/trigger_close_gate");
            CutScene02 scene = Get<CutScene02>("cutscene02");
            // The cutscene is stepped by hand in clip order; the two door bangs, each followed by
            // a 2.1 s wait, lead to DoorBang, DoorBang, DoorOpen on the jail, and then the boss
            // intro, dog intro, gate close and last camera mounts follow.
            Event(scene, "cam_mount01_done");
            Event(scene, "fly_mount01_done");
            Event(scene.jail, "door_bang_done");
            Run("wait 2.1");
            Event(scene.jail, "door_bang_done");
            Run("wait 2.1");
            Assert.Equal(new[] { "DoorBang", "DoorBang", "DoorOpen" }, Get<Animator>("jail").triggers);
            Assert.True(scene.boss01.gameObject.activeSelf);
            Assert.Contains("intro", scene.boss01.GetComponent<Animator>().triggers);
            Event(scene.boss01, "boss01_intro_done");
            Event(scene, "cam_mount02_done");
            Assert.Contains("intro", scene.dog.GetComponent<Animator>().triggers);
            Event(scene.dog, "dog_intro_done");
            Assert.Contains("SG01_Close", Triggers("street_gate01"));
            Event(scene, "finish");
            Event(scene, "cam_mount03_done");
            Assert.False(scene.boss01.DEBUG);
            // After a further 1.1 s play resumes with the player at (40, 0.5, 3), half a unit
            // above the model's spot, the cutscene object off, and both boss and dog given a path.
            Run("wait 1.1");

            Assert.Equal(GameManager.GameManagerStatus.PLAYING, Game.currentStatus);
            Assert.Equal(new Vector3(40, 0.5f, 3), Find("Player").transform.position);
            Assert.False(scene.gameObject.activeSelf);
            Assert.True(scene.boss01.GetComponent<UnityEngine.AI.NavMeshAgent>().hasPath);
            Assert.True(scene.dog.GetComponent<UnityEngine.AI.NavMeshAgent>().hasPath);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SkippingTheJailCutsceneStartsTheBossAndDogAsWell(bool afterTheIntros)
        {
            Play();
            Run("enter street_gate01/trigger_open_gate", "enter street_gate01/trigger_close_gate");
            CutScene02 scene = Get<CutScene02>("cutscene02");
            // The false case skips just after the cutscene starts; the true case first runs both
            // door bangs and the second camera mount, so skipping is checked from both points in
            // the cutscene.
            if (afterTheIntros)
            {
                Run("event jail door_bang_done", "wait 2.1", "event jail door_bang_done", "wait 2.1", "event cutscene02 cam_mount02_done");
            }
            Run("key Escape", "wait 0.1");
            Assert.Equal(GameManager.GameManagerStatus.PLAYING, Game.currentStatus);
            Assert.True(scene.boss01.gameObject.activeSelf && scene.dog.gameObject.activeSelf);
            Assert.False(scene.boss01.DEBUG || scene.dog.DEBUG);
            // Skipping must still leave both characters near ground height, y between -1 and 1,
            // activate the m01 cell character, and take the open trigger out of the scene rather
            // than just switching it off.
            Assert.InRange(scene.dog.transform.position.y, -1, 1);
            Assert.InRange(scene.boss01.transform.position.y, -1, 1);
            Assert.True(Find("jail/characters_container/m01").activeSelf);
            Assert.Null(Engine.FindPath("street_gate01/trigger_open_gate"));
        }

        [Fact]
        public void TheBossAndTheDogChaseAndAttackAfterTheCutscene()
        {
            Play();
            Run("enter street_gate01/trigger_open_gate", "enter street_gate01/trigger_close_gate", "key Escape", "wait 0.1");
            CutScene02 scene = Get<CutScene02>("cutscene02");
            // Distance is taken right after the skip; half a second later the boss must be more
            // than one unit closer.
            float far = Vector3.Distance(scene.boss01.transform.position, Find("Player").transform.position);
            Run("wait 0.5");
            Assert.True(Vector3.Distance(scene.boss01.transform.position, Find("Player").transform.position) < far - 1);
            Run("wait 3");
            Assert.Contains("Attack", scene.boss01.GetComponent<Animator>().triggers);
            Assert.Contains("Attack", scene.dog.GetComponent<Animator>().triggers);
            // With both attack events landed, health falls from 100 to 70, so the two hits take 30
            // between them.
            Event(scene.boss01, "do_attack");
            Event(scene.dog, "do_attack");
            Assert.Equal(70, Health);
        }

        [Fact]
        public void TheJailOfficeDoorOpensAndTheAlarmWakesTheCell()
        {
            Play();
            // The office trigger sets OfficeDoorOpen and disables its own BoxCollider.
            Run("enter jail/office_trigger");
            Assert.Contains("OfficeDoorOpen", Triggers("jail"));
            Assert.False(Get<BoxCollider>("jail/office_trigger").enabled);

            Run("enter jail/alarm_trigger");
            Assert.True(Get<Light>("jail/fx_container/red_light").enabled);
            Assert.False(Get<Light>("jail/jail_main_light_mesh/main_light").enabled);
            // This passes only while m01's DEBUG is true; after the alarm's 2.1 s delay the cell
            // door opens and DEBUG is false.
            Assert.False(Get<M01>("jail/characters_container/m01").DEBUG == false);
            Run("wait 2.1");
            Assert.Contains("CellDoorOpen", Triggers("jail"));
            Assert.False(Get<M01>("jail/characters_container/m01").DEBUG);
        }

        [Fact]
        public void StreetGate02WantsKeysThenOpensAndClosesOnce()
        {
            Play();
            // Without the gate keys the trigger only shows the keys message and sets no SG02_Open.
            Run("enter street_gate02/trigger_open_gate");
            Assert.Equal("PRECISAS DAS CHAVES DO PORTÃO!", Message);
            Assert.DoesNotContain("SG02_Open", Triggers("street_gate02"));

            // Setting hasGateKeys directly lets the same trigger open the gate; each gate trigger
            // then switches itself off.
            Get<PlayerInventory>("Player").hasGateKeys = true;
            Run("enter street_gate02/trigger_open_gate");
            Assert.Contains("SG02_Open", Triggers("street_gate02"));
            Assert.False(Find("street_gate02/trigger_open_gate").activeSelf);
            Run("enter street_gate02/trigger_close_gate");
            Assert.Contains("SG02_Close", Triggers("street_gate02"));
            Assert.False(Find("street_gate02/trigger_close_gate").activeSelf);
        }

        [Fact]
        public void ABulletHurtsThePlayerAndIsGone()
        {
            Play();
            // Entering the bullet takes 10 health, from 100 to 90, and removes the bullet.
            Run("enter bullet");
            Assert.Equal(90, Health);
            Assert.Null(Engine.FindPath("bullet"));
        }

        [Fact]
        public void ABulletHittingAnythingElseIsGoneAndHurtsNobody()
        {
            Play();
            // A collision with the mailbox's transform is sent by hand; the bullet is removed and
            // health stays at 100.
            Find("bullet").SendMessage("OnCollisionEnter", new Collision(Find("mailbox").transform));
            Engine.Frame();
            Assert.Equal(100, Health);
            Assert.Null(Engine.FindPath("bullet"));
        }
    }
}
