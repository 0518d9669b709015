/*
 * At Start, creates one enemy of the selected type from the Resources prefab named after that
 * type, at this spawner's position and rotation, then registers this spawner with it through Setup
 * and disables it. The enemy stays disabled until a collider tagged Player enters the spawn
 * trigger, which enables it. The IEnemy callbacks are empty, so reports from the enemy are
 * ignored.
 */
using UnityEngine;

namespace OBROVIK
{
    public class MonsterSpawner : MonoBehaviour, IEnemy, ITrigger
    {
        public Enemy.EnemyType enemyType;
        Enemy enemy;
        string enemyName;

        void Start()
        {
            transform.Find("spawn_trigger").GetComponent<Trigger>().Setup(this, false);
            switch (enemyType)
            {
                case Enemy.EnemyType.M01:
                    enemyName = "m01";
                    break;
                case Enemy.EnemyType.M02:
                    enemyName = "m02";
                    break;
                case Enemy.EnemyType.M03:
                    enemyName = "m03";
                    break;
            }
            if (enemyName != string.Empty)
            {
                enemy = (Instantiate(Resources.Load(enemyName), transform.position, transform.rotation) as GameObject).GetComponent<Enemy>();
                enemy.Setup(this);
                enemy.Disable();
            }
        }

        void Spawn()
        {
            if (enemy != null) enemy.Enable();
        }

        #region IEnemy Implementation

        public void DoEnemyAction(string action) { }
        public void DoHittableDamage(int damagePower, Vector3 hitPosition, Transform where) { }
        public void ReboundAttack(int damagePower) { }
        public void DoHittableExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force) { }
        #endregion

        #region ITrigger Implementation
        
        public void DoTriggerAction(string action, Collider col)
        {
            if (col.tag != "Player") return;
            // Every Player entry calls Enable again on the same enemy; no second one is created.
            Spawn();
        }
        #endregion
    }
}
