/*
 * Scenario tests for the level's enemies. Each test starts play and brings an enemy out through
 * its spawn door, through its spawner trigger or by scene path. It then drives the enemy with
 * scripted player moves and hand-fired animation events, and checks animator triggers, child
 * visibility, physics state, player health and how the enemy resets. The order of Event calls in
 * each test decides when attacks land and when hit reactions end. Triggers and Shown are the
 * shared readers used by every enemy test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace OBROVIK.Tests
{
    /// <summary>
    /// Covers M01 to M04, the flies swarm, the swarm monsters, the monster spawner and the spawn
    /// door, all reached through scene paths.
    /// </summary>
    public class EnemyTests : LevelTest
    {
        /// <summary>
        /// Gives the trigger names recorded by the enemy's Animator; tests check whether a name is
        /// present, and in one place how many times it appears.
        /// </summary>
        static List<string> Triggers(Component enemy)
        {
            return enemy.GetComponent<Animator>().triggers;
        }

        /// <summary>
        /// Reports the named descendant's own activeSelf flag, not its visibility in the hierarchy;
        /// dismemberment and restoring body parts are checked this way.
        /// </summary>
        static bool Shown(Component enemy, string part)
        {
            return Util.FindChild(enemy.transform, part).gameObject.activeSelf;
        }

        /// <summary>The spawn door's M01, let out of its door.</summary>
        static M01 DoorM01()
        {
            // The door's opened event has to fire before the M01 is let out; entering the trigger
            // alone leaves the clone inactive, as the spawn door test shows.
            Run("enter spawn_door/spawn_trigger", "event spawn_door door_opened");
            return Get<M01>("m01(Clone)");
        }

        /// <summary>The monster spawner's M02, let out by its trigger.</summary>
        static M02 SpawnedM02()
        {
            // The short wait gives the M02 the spawner just enabled a few frames to start before
            // it is fetched.
            Run("enter monster_spawner/spawn_trigger", "wait 0.05");
            return Get<M02>("m02(Clone)");
        }

        [Fact]
        public void M01ChasesAttacksDiesAndTheSpawnDoorTakesItBack()
        {
            // Within half a second the M01 must have moved more than one unit and set its Run
            // bool.
            Play();
            M01 m01 = DoorM01();
            Vector3 start = m01.transform.position;
            Run("wait 0.5");
            Assert.True(Vector3.Distance(m01.transform.position, start) > 1);
            Assert.True(m01.GetComponent<Animator>().bools["Run"]);

            // Standing here puts the player in range, so the M01 sets Attack; the do_attack event
            // is what deals the damage, here 10 points.
            Run("move 20 0.5 -25", "wait 0.5");
            Assert.Contains("Attack", Triggers(m01));
            Event(m01, "do_attack");
            Assert.Equal(90, Health);

            // One point to the head kills: Die is set, the head mesh hides and the spine rigidbody
            // stops being kinematic.
            Hit(m01.gameObject, "m01_head", 1);
            Assert.Contains("Die", Triggers(m01));
            Assert.False(Shown(m01, "m01_head_mesh"));
            Assert.False(Util.FindChild(m01.transform, "m01_spine02").GetComponent<Rigidbody>().isKinematic);
            // Just over two seconds after death the M01 goes back to the spawn door: it is
            // deactivated and moved to enemy_pos, with its head, animator and spine collider
            // restored for reuse.
            Run("wait 2.1");
            Assert.False(m01.gameObject.activeSelf);
            Assert.Equal(Find("spawn_door/enemy_pos").transform.position, m01.transform.position);
            Assert.True(Shown(m01, "m01_head_mesh"));
            Assert.True(m01.GetComponent<Animator>().enabled);
            Assert.True(Util.FindChild(m01.transform, "m01_spine02").GetComponent<Collider>().enabled);
        }

        [Fact]
        public void M01ArmsTakeThreePointsHeadShotsKillAndTheWeaponDropsAt80()
        {
            Play();
            M01 m01 = DoorM01();
            // The arm takes three points in total, split across shoulder and elbow, before its
            // mesh hides and Hit is set; two points leave the arm on.
            Hit(m01.gameObject, "m01_lft_shoulder", 1);
            Hit(m01.gameObject, "m01_lft_elbow", 1);
            Assert.True(Shown(m01, "m01_lft_arm_mesh"));
            Assert.DoesNotContain("Hit", Triggers(m01));
            Hit(m01.gameObject, "m01_lft_elbow", 1);
            Assert.False(Shown(m01, "m01_lft_arm_mesh"));
            Assert.Contains("Hit", Triggers(m01));

            // The weapon stays kinematic after this 50 point hit through the eyes mesh; hit_done
            // ends the hit reaction before the spine hit that makes it drop.
            m01.TakeDamage(50, Vector3.forward, Util.FindChild(m01.transform, "m01_eyes_mesh"));
            Rigidbody weapon = Util.FindChild(m01.transform, "m01_weapon_mesh").GetComponent<Rigidbody>();
            Assert.True(weapon.isKinematic);
            Event(m01, "hit_done");
            Hit(m01.gameObject, "m01_spine02", 19);
            Assert.False(weapon.isKinematic);
            // Once the weapon drops, layer 1 takes full weight and the stopping distance becomes
            // 1.6, yet the M01 is still alive.
            Assert.Equal(new Dictionary<int, float> { { 0, 0f }, { 1, 1f } }, m01.GetComponent<Animator>().layerWeights);
            Assert.Equal(1.6f, m01.GetComponent<NavMeshAgent>().stoppingDistance);
            Assert.DoesNotContain("Die", Triggers(m01));

            Hit(m01.gameObject, "m01_head", 1);
            Assert.Contains("Die", Triggers(m01));
            Run("wait 2.1");
            // After death and reset the base layer has full weight again.
            Assert.Equal(new Dictionary<int, float> { { 0, 1f }, { 1, 0f } }, m01.GetComponent<Animator>().layerWeights);
        }

        [Fact]
        public void M02AttacksCloseThenThrowsItsSickleWhichHurtsAndComesBack()
        {
            Play();
            M02 m02 = SpawnedM02();
            // At this distance the M02 makes a close attack; attack_done ends it so a ranged one
            // can start.
            Run("move 20 0.5 27", "wait 0.3");
            Assert.Contains("Attack", Triggers(m02));
            Event(m02, "do_attack");
            Assert.Equal(90, Health);
            Event(m02, "attack_done");

            // Further away it sets Attackback, and do_attack now throws the sickle: it leaves its
            // mount and its collider turns on, but health is unchanged until it touches the
            // player.
            Run("move 20 0.5 15", "wait 0.1");
            Assert.Contains("Attackback", Triggers(m02));
            Sickle sickle = m02.GetComponentInChildren<Sickle>();
            Transform mount = sickle.transform.parent;
            Event(m02, "do_attack");
            Assert.Null(sickle.transform.parent);
            Assert.True(sickle.GetComponent<Collider>().enabled);
            Assert.Equal(90, Health);

            // The sickle touching the player costs 20 points, and the sickle goes back to its
            // mount with its collider off.
            Run("enter m02_weapon_mesh");
            Assert.Equal(70, Health);
            Assert.Equal(mount, sickle.transform.parent);
            Assert.False(sickle.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void M02BodyPartsAndTheCappedDeathPush()
        {
            Play();
            M02 m02 = SpawnedM02();
            // The right shoulder hit sets Hit; after hit_done, a two point left shoulder hit
            // neither hides the arm nor adds a second Hit, as the single count shows.
            Hit(m02.gameObject, "m02_rgt_shoulder", 1);
            Assert.Contains("Hit", Triggers(m02));
            Event(m02, "hit_done");
            Hit(m02.gameObject, "m02_lft_shoulder", 2);
            Assert.True(Shown(m02, "m02_lft_arm_mesh"));
            Assert.Single(Triggers(m02).FindAll(t => t == "Hit"));

            // A 16 point head hit kills the M02 and hides its head. The spine gets exactly one
            // forward push of 1000, and a later explosion adds no explosion force to the dead
            // body.
            Hit(m02.gameObject, "m02_head", 16);
            Assert.False(Shown(m02, "m02_head_mesh"));
            Rigidbody spine = Util.FindChild(m02.transform, "m02_spine02").GetComponent<Rigidbody>();
            Assert.Equal(new[] { Vector3.forward * 1000 }, spine.forces);
            m02.DoHittableExplosion(100, m02.transform.position, 5, 1, ForceMode.Force);
            Assert.Empty(spine.explosionForces);
        }

        [Fact]
        public void M03HoldsItsSecondWeaponInTheLeftHandDropsItAt80AndDies()
        {
            Play();
            // The chophouse M03 starts with its second weapon on the left hand mount and its main
            // weapon mesh hidden; within a second it sets Attack2.
            M03 m03 = Get<M03>("chophouse/m03");
            Assert.Equal("m03_lft_hand_mount", m03.secondaryWeapon.parent.name);
            Assert.False(Shown(m03, "m03_weapon_mesh"));
            Run("wait 1");
            Assert.Contains("Attack2", Triggers(m03));

            // A 20 point knee hit drops the second weapon, which is gone a frame later; Unity's ==
            // null is used because a destroyed object is not a C# null.
            Hit(m03.gameObject, "m03_rgt_knee", 20);
            Run("wait 0.02");
            Assert.True(m03.secondaryWeapon == null);
            Assert.Equal(1.6f, m03.GetComponent<NavMeshAgent>().stoppingDistance);
            Hit(m03.gameObject, "m03_head", 1);
            Assert.Contains("Die", Triggers(m03));
            Assert.False(Shown(m03, "m03_eyes_mesh"));
            // ResetEnemy puts the animator back on full base layer weight.
            m03.ResetEnemy();
            Assert.Equal(new Dictionary<int, float> { { 0, 1f }, { 1, 0f } }, m03.GetComponent<Animator>().layerWeights);
        }

        [Fact]
        public void M04ShowsOnItsTriggerShootsThePlayerInSightAndHidesAgain()
        {
            Play();
            M04 m04 = Get<M04>("m04_window");
            // The pane's emission colour follows the window: yellow while the player is inside the
            // trigger, black otherwise.
            Material pane = Get<Renderer>("m04_window/window_ref/emission_mesh").material;
            // Leaving the trigger after 0.2 seconds means Show never comes, even 1.5 seconds
            // later.
            Run("move -20 0.5 14", "enter m04_window/trigger", "wait 0.2", "exit m04_window/trigger", "wait 1.5");
            Assert.DoesNotContain("Show", Triggers(m04));
            Assert.Equal(Color.black, pane.GetColor("_EmissionColor"));
            Run("enter m04_window/trigger");
            Assert.Equal(Color.yellow, pane.GetColor("_EmissionColor"));
            Run("wait 0.5");
            Assert.Contains("Show", Triggers(m04));
            // Attack comes between 1.4 and 1.6 seconds after entering: it is absent at 0.5 + 0.9
            // and present after 0.2 more.
            Run("wait 0.9");
            Assert.DoesNotContain("Attack", Triggers(m04));
            Run("wait 0.2");
            Assert.Contains("Attack", Triggers(m04));
            Event(m04, "do_attack");
            Assert.Equal(90, Health);

            // Leaving the trigger sets Hide within 0.3 seconds and turns the pane black.
            Run("exit m04_window/trigger", "wait 0.3");
            Assert.Contains("Hide", Triggers(m04));
            Assert.Equal(Color.black, pane.GetColor("_EmissionColor"));

            // A 100 point head hit kills the M04 and activates its drop item; two seconds later
            // nothing remains at the weapon mesh path.
            Hit(m04.gameObject, "m04_head", 100);
            Assert.Contains("Die", Triggers(m04));
            Assert.True(m04.dropItem.gameObject.activeSelf);
            Run("wait 2");
            Assert.Null(Engine.FindPath("m04_window/model/m04_root/m04_weapon_mesh"));
        }

        [Fact]
        public void TheFliesSwarmChasesNearItsOriginReturnsHurtsTakesReboundThinsAndDies()
        {
            Play();
            FliesMonster flies = Get<FliesMonster>("flies_monster");
            // The swarm child moves on its own NavMeshAgent, while the flies_monster root stays
            // put as its origin.
            Transform swarm = Find("flies_monster/swarm").transform;
            Animator fliesAnim = Get<Animator>("flies_monster/swarm/flies_ps");
            // With the player near, the swarm sets chase and moves past x = -30.
            Run("move -25 0.5 -10", "wait 0.5");
            Assert.Contains("chase", fliesAnim.triggers);
            Assert.True(swarm.position.x > -30);

            // With the player far away the swarm sets idle and its agent heads back to the root's
            // position.
            Run("move 0 0.5 2", "wait 0.5");
            Assert.Contains("idle", fliesAnim.triggers);
            Assert.Equal(flies.transform.position, swarm.GetComponent<NavMeshAgent>().destination);

            // Touching the swarm costs 5 health. The particle rate must equal 95/3 (about 31.667)
            // to three places, and three blood particles are emitted.
            Run("enter flies_monster/swarm/flies_ps");
            Assert.Equal(95, Health);
            Assert.Equal(95f / 3, Get<ParticleSystem>("flies_monster/swarm/flies_ps").rateOverTime.constant, 3);
            Assert.Equal(3, Get<ParticleSystem>("flies_monster/FXContainer/flies_blood_ps").emitted);

            // A 100 point hit kills the swarm and turns off its halo, and the monster is destroyed
            // within 4.1 seconds, checked with Unity's == null.
            Hit(flies.gameObject, "flies_ps", 100);
            Assert.False(Get<Halo>("flies_monster/swarm/flies_ps").enabled);
            Run("wait 4.1");
            Assert.True(flies == null);
        }

        [Fact]
        public void TheSwarmTriggerReleasesMonstersThatChaseAttackDieOnAnyHitAndCountDown()
        {
            Play();
            // Entering the first trigger disables it and releases the monsters in the container,
            // five in all.
            Run("enter swarm_trigger/triggers_container/trigger01", "wait 0.5");
            Assert.False(Find("swarm_trigger/triggers_container/trigger01").activeSelf);
            SwarmMonster[] monsters = Find("swarm_trigger/swarm_monsters/monsters_container").GetComponentsInChildren<SwarmMonster>();
            Assert.Equal(5, monsters.Length);

            SwarmMonster first = monsters[0];
            // spawn_done ends the spawn animation, after which the first monster moves away from
            // the container.
            Event(first, "spawn_done");
            Run("wait 0.5");
            Assert.NotEqual(Find("swarm_trigger/swarm_monsters/monsters_container").transform.position, first.transform.position);
            // The player is placed one unit along x from the monster to be in attack range; each
            // do_attack costs 1 health.
            Run("move " + (first.transform.position.x + 1) + " 0.5 " + first.transform.position.z, "wait 0.05");
            Assert.Contains("swarm_monster_attack", Triggers(first));
            Event(first, "do_attack");
            Assert.Equal(99, Health);

            // Any hit kills, even one point: the root rigidbody stops being kinematic and the
            // alive count falls from 5 to 4.
            Hit(first.gameObject, "swarm_monster_head", 1);
            Assert.False(Util.FindChild(first.transform, "swarm_monster_root").GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(4, Field<int>(Get<SwarmMonsters>("swarm_trigger/swarm_monsters"), "monstersAlive"));
            // An explosion on the dead first monster does not count it again, while the one on
            // monsters[1] kills it and disables its animator, leaving 3.
            first.DoHittableExplosion(100, first.transform.position, 5, 1, ForceMode.Force);
            monsters[1].DoHittableExplosion(100, monsters[1].transform.position, 5, 1, ForceMode.Force);
            Assert.False(monsters[1].GetComponent<Animator>().enabled);
            Assert.Equal(3, Field<int>(Get<SwarmMonsters>("swarm_trigger/swarm_monsters"), "monstersAlive"));
        }

        [Fact]
        public void TheMonsterSpawnerEnablesItsEnemyOnTheTrigger()
        {
            Play();
            // The spawner's M02 exists but is inactive at the start of play; entering the trigger
            // enables both the object and its script in the same step, with no wait.
            GameObject m02 = Find("m02(Clone)");
            Assert.False(m02.activeSelf);
            Run("enter monster_spawner/spawn_trigger");
            Assert.True(m02.activeSelf);
            Assert.True(m02.GetComponent<M02>().enabled);
        }

        [Fact]
        public void TheSpawnDoorLightsOpensReleasesClosesAndGoesDark()
        {
            Play();
            Material lights = Get<Renderer>("spawn_door/emission_mesh").material;
            // Entering lights the door yellow and sets Open, but the M01 stays inactive until
            // door_opened.
            Run("enter spawn_door/spawn_trigger");
            Assert.Equal(Color.yellow, lights.GetColor("_EmissionColor"));
            Assert.Contains("Open", Triggers(Get<SpawnDoor>("spawn_door")));
            Assert.False(Find("m01(Clone)").activeSelf);

            Run("event spawn_door door_opened");
            // After door_opened and a direct DoEnemyAction call, the M01 is active and the door
            // has set Close; the door_closed event then turns the lights black.
            Get<SpawnDoor>("spawn_door").DoEnemyAction("hit_player");
            Assert.True(Find("m01(Clone)").activeSelf);
            Assert.Contains("Close", Triggers(Get<SpawnDoor>("spawn_door")));
            Run("event spawn_door door_closed");
            Assert.Equal(Color.black, lights.GetColor("_EmissionColor"));
        }
    }
}
