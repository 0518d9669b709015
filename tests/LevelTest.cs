using System;
using System.IO;
using System.Reflection;
using OBROVIK.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OBROVIK.Tests
{
    /// <summary>
    /// Loads a scene of the start before each test, drives it with the start's own commands, and
    /// fails a test in which any script threw.
    /// </summary>
    public abstract class LevelTest : IDisposable
    {
        protected LevelTest(int scene = 1)
        {
            Engine.Reset();
            UnityEngine.Random.InitState(7);
            Scenes.Register();
            SceneManager.LoadScene(scene);
            Engine.Frame();
        }

        public void Dispose()
        {
            Assert.Empty(Engine.errors);
        }

        /// <summary>Runs typed commands; one that the start does not take fails the test.</summary>
        protected static void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                StringWriter said = new StringWriter();
                Commands.Run(line, said);
                Assert.True(said.ToString() == string.Empty, line + ": " + said);
            }
        }

        /// <summary>Skips the opening cutscene and lets the level start playing.</summary>
        protected static void Play()
        {
            Run("key Escape", "wait 0.1");
            Assert.Equal(GameManager.GameManagerStatus.PLAYING, Game.currentStatus);
        }

        /// <summary>An animation clip event of that object, as the engine sends it, then a frame.</summary>
        protected static void Event(Component target, string action)
        {
            target.gameObject.SendMessage("OnAnimationEvent", action);
            Engine.Frame();
        }

        protected static GameObject Find(string path)
        {
            GameObject found = Engine.FindPath(path);
            Assert.True(found != null, "no object at " + path);
            return found;
        }

        protected static T Get<T>(string path)
        {
            return Find(path).GetComponent<T>();
        }

        protected static GameManager Game
        {
            get { return Get<GameManager>("GAME"); }
        }

        protected static PlayerMaster Player
        {
            get { return Get<PlayerMaster>("Player"); }
        }

        protected static int Health
        {
            get { return Get<PlayerHealth>("Player").playerHealth; }
        }

        protected static Animator Arms
        {
            get { return Get<Animator>("Player/FirstPersonCharacter/arms"); }
        }

        /// <summary>The digits a counter shows, its rolls' valA texts left to right.</summary>
        protected static string Shown(string counterPath)
        {
            string shown = string.Empty;
            foreach (Transform roll in Find(counterPath).transform)
            {
                shown += roll.Find("valA").GetComponent<UnityEngine.UI.Text>().text;
            }
            return shown;
        }

        /// <summary>A private field of a script, where the result is kept nowhere else.</summary>
        protected static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>A hit on an enemy's bone, as a pellet or the chainsaw delivers it.</summary>
        protected static void Hit(GameObject enemy, string bone, int power)
        {
            Transform part = Util.FindChild(enemy.transform, bone);
            part.GetComponent<EnemyHittable>().TakeDamage(power, Vector3.forward, part);
        }
    }
}
