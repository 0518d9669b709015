/*
 * A single swarm creature that idles until its spawn animation reports spawn_done, then chases the
 * player with its NavMeshAgent and attacks within 2 units, its do_attack event taking attackPower
 * from the player. A hit or an explosion kills it at once: the animator stops, the ragdoll goes
 * dynamic, blood and the scattered flies play, the player scores, and the listener set by
 * SetListener is told. Two seconds later the bodies freeze and lose their colliders, and the
 * object is destroyed after deleteTime.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBROVIK
{
    public class SwarmMonster : MonoBehaviour, IEnemy
    {
        private Rigidbody[] ragDoll;

        private Animator anim;
        private UnityEngine.AI.NavMeshAgent nav;
        private PlayerMaster playerMaster;

        private bool isDead;
        private bool isRunning;
        private bool isAttacking;
        /// <summary>
        /// Starts true so Update does nothing until the spawn_done animation event.
        /// </summary>
        private bool wait = true;
        private ParticleSystem fliesPS;
        private BloodSplatterPS bloodPS;
        private IEnemy iEnemy;

        private int runToHash;
        private int attackToHash = Animator.StringToHash("swarm_monster_attack");

        public int attackPower = 1;
        public int pointsValue = 1;
        public float deleteTime = 10f;

		void Start () 
		{
            nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
            anim = GetComponent<Animator>();
            
            List<Rigidbody> tRagDoll = new List<Rigidbody>();
            Transform tRoot = transform.Find("swarm_monster_root");
            // Each bone's EnemyHittable forwards hits to this creature, so every Rigidbody under
            // the root needs one, or GetComponent returns null and this line throws.
            foreach (Rigidbody tRbody in tRoot.GetComponentsInChildren<Rigidbody>())
            {
                tRbody.transform.GetComponent<EnemyHittable>().SetListener(this);
                tRagDoll.Add(tRbody);
            }
            ragDoll = tRagDoll.ToArray();

            // Each creature gets its own speed between 7 and 7.8 and one of two run animations;
            // the int Random.Range excludes its maximum, so the pick is runs[0] or runs[1].
            nav.speed = Random.Range(7f, 7.8f);

            int[] runs = { Animator.StringToHash("swarm_monster_run1"),
                Animator.StringToHash("swarm_monster_run2") };
            runToHash = runs[Random.Range(0, runs.Length)];

            // GameObject.Find returns only an active object named Player, and that object needs a
            // PlayerMaster.
            playerMaster = GameObject.Find("Player").transform.GetComponent<PlayerMaster>();

            Transform tFxContainer = transform.Find("FXContainer");
            bloodPS = tFxContainer.Find("blood_ps").GetComponent<BloodSplatterPS>();
            fliesPS = tFxContainer.Find("flies_ps").GetComponent<ParticleSystem>();
        }

        public void SetListener(IEnemy listener)
        {
            iEnemy = listener;
        }

        private void DisableColliders()
        {
            foreach (Rigidbody rigidbody in ragDoll)
            {
                rigidbody.isKinematic = true;
                rigidbody.transform.GetComponent<Collider>().enabled = false;
            }
        }

        private void Update()
        {
            if (isDead || wait) return;

            // The isAttacking and isRunning flags fire each animator trigger and each agent stop
            // or start only on the switch between attacking and chasing, while the destination is
            // refreshed every frame of the chase.
            if (Vector3.Distance(transform.position, playerMaster.transform.position) < 2f)
            {
                if (!isAttacking)
                {
                    isRunning = false;
                    isAttacking = true;
                    nav.isStopped = true;
                    anim.SetTrigger(attackToHash);
                }
            }
            else
            {
                if (!isRunning)
                {
                    anim.SetTrigger(runToHash);
                    isRunning = true;
                    isAttacking = false;
                    nav.isStopped = false;
                }
                nav.SetDestination(playerMaster.transform.position);
            }
        }

        #region IEnemy Implementation

        public void OnAnimationEvent(string action)
        {
            switch (action)
            {
                case "spawn_done":
                    anim.SetTrigger(runToHash);
                    wait = false;
                    break;
                case "do_attack":
                    playerMaster.CallEventPlayerHealthDeduction(attackPower);
                    break;
            }
        }

        public void DoEnemyAction(string action) { }
        public void ReboundAttack(int damagePower) { }

        public void DoHittableDamage(int damagePower, Vector3 hitPosition, Transform where)
        {
            // isDead lets only the first hit score and notify the listener, so the swarm's count
            // drops once per creature.
            if (isDead) return;

            anim.StopPlayback();
            anim.enabled = false;

            nav.isStopped = true;

            foreach (Rigidbody rigidbody in ragDoll)
            {
                rigidbody.isKinematic = false;
                rigidbody.AddForce(hitPosition * 300f);
            }

            bloodPS.EmitBlood(10);

            var noise = fliesPS.noise;
            noise.strength = new ParticleSystem.MinMaxCurve(10f, -10f);
            fliesPS.Stop();

            playerMaster.CallEventPlayerSetScore(pointsValue);
            isDead = true;

            if (iEnemy != null) iEnemy.DoEnemyAction("swarm_monster_dead");

            // The ragdoll bodies fall freely for 2 s before DisableColliders freezes them;
            // deleteTime is also counted from the death.
            Invoke("DisableColliders", 2f);
            Destroy(gameObject, deleteTime);
        }

        public void DoHittableExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force)
        {
            if (isDead) return;

            anim.StopPlayback();
            anim.enabled = false;
            bloodPS.EmitBlood(2);

            if (nav != null)
            {
                nav.isStopped = true;
            }

            if (ragDoll != null)
            {
                foreach (Rigidbody rigidbody in ragDoll)
                {
                    rigidbody.isKinematic = false;
                    rigidbody.AddExplosionForce(explosionPower, pos, radius, upm, force);
                }
            }

            var noise = fliesPS.noise;
            noise.strength = new ParticleSystem.MinMaxCurve(10f, -10f);
            fliesPS.Stop();

            playerMaster.CallEventPlayerSetScore(pointsValue);
            isDead = true;

            if (iEnemy != null) iEnemy.DoEnemyAction("swarm_monster_dead");

            Invoke("DisableColliders", 2f);
            Destroy(gameObject, deleteTime);
        }
        #endregion
    } 
} // namespace OBROVIK
