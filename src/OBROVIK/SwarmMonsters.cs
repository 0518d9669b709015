/*
 * Pools and releases a swarm of creatures and counts their deaths. Start creates firstWave plus
 * secondWave instances of the swarm_monster prefab, inactive under monsters_container, each
 * reporting to this object. Swarm schedules one SpawnMonster per creature with a random 0.1 to 0.4
 * s delay, and each call activates the next creature in pool order. DoEnemyAction counts
 * swarm_monster_dead reports down from the pool size and logs when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBROVIK
{
    public class SwarmMonsters : MonoBehaviour, IEnemy
    {
        public int firstWave;
        public int secondWave;

        private int numberOfMonsters;
        private int monstersAlive;
        private int currentMonster;

        private Transform monstersContainer;
        private GameObject[] monsters;

        Trigger trigger;
        Trigger[] triggers;

        void Start()
        {
            monstersContainer = transform.Find("monsters_container");
            numberOfMonsters = firstWave + secondWave;
            monsters = new GameObject[numberOfMonsters];
            PoolMonsters();
            monstersAlive = numberOfMonsters;
        }

        private void PoolMonsters()
        {
            List<GameObject> tMonsters = new List<GameObject>();

            GameObject monster;

            for (int i = 0; i < firstWave; i++)
            {
                monster = Instantiate(Resources.Load("swarm_monster") as GameObject);
                // Set while the creature is inactive and before its Start runs; Start does not
                // touch the listener, so the link holds.
                monster.transform.GetComponent<SwarmMonster>().SetListener(this);
                monster.transform.parent = monstersContainer;
                monster.transform.position = monstersContainer.position;
                monster.SetActive(false);
                tMonsters.Add(monster);
            }

            // The second wave is pooled exactly like the first, and Swarm releases both together.
            for (int i = 0; i < secondWave; i++)
            {
                monster = Instantiate(Resources.Load("swarm_monster") as GameObject);
                monster.transform.GetComponent<SwarmMonster>().SetListener(this);
                monster.transform.parent = monstersContainer;
                monster.transform.position = monstersContainer.position;
                monster.SetActive(false);
                tMonsters.Add(monster);
            }

            monsters = tMonsters.ToArray();
        }

        public void Swarm()
        {
            for (int i = 0; i < numberOfMonsters; i++)
            {
                // Example: firstWave 3 and secondWave 2 queue 5 calls. The delays only set when
                // each call runs; the creature released is always the next one by index.
                Invoke("SpawnMonster", Random.Range(0.1f, 0.4f));
            }
        }

        private void SpawnMonster()
        {
            monsters[currentMonster].SetActive(true);
            // The index wraps to 0 only after the last pooled creature, so each of the
            // numberOfMonsters calls releases a different one.
            currentMonster = currentMonster == numberOfMonsters - 1 ? 0 : (currentMonster + 1);
        }
        #region IEnemy Implementation

        public void ReboundAttack(int damagePower) { }

        public void DoEnemyAction(string action)
        {
            if (action == "swarm_monster_dead")
            {
                monstersAlive--;
                // Each creature reports once, so with 5 pooled the fifth death brings the count to
                // 0.
                if (monstersAlive == 0)
                {
                    print("swarm done");
                }
            }
        }

        public void DoHittableDamage(int damagePower, Vector3 hitPosition, Transform where) { }
        public void DoHittableExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force) { }
        #endregion
    } 
    
} // namespace OBROVIK
