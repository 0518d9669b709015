/*
 * Swarm enemy whose particle cloud moves from its spawn point toward the player when the player
 * comes close, and returns once the player leaves. It replaces Enemy's setup and movement: the
 * swarm child carries the NavMeshAgent, and its FliesMonsterPS reports particle contact with the
 * player as "hit_player" and forwards hits as damage. Health sets the particle emission rate until
 * it drops to zero, when the swarm stops and the object is destroyed after four seconds.
 */
using UnityEngine;
using UnityEngine.AI;

namespace OBROVIK {
	public class FliesMonster : Enemy
	{
		public float minPlayerDistance = 10f;

		public AudioClip shitSplattClip;

		private FliesMonsterPS fliesMonsterPS;

		private Vector3 originPos;
		private Transform swarm;

		private bool isChasing = false;

		private BloodSplatterPS shitSplatterPS, bloodSplatterPS;

		private int midleToHash = Animator.StringToHash("idle");
		private int chaseToHash = Animator.StringToHash("chase");

		private SphereCollider swarmCol;
		
		public override void Start()
		{
			originPos = this.transform.position;

			swarm = this.transform.Find("swarm");

			fliesMonsterPS = swarm.transform.Find("flies_ps").GetComponent<FliesMonsterPS>();
			fliesMonsterPS.SetListener(this);

			navAgent = swarm.GetComponent<NavMeshAgent>();

			Transform FxCont = this.transform.Find("FXContainer");
			shitSplatterPS = FxCont.Find("splatter_ps").GetComponent<BloodSplatterPS>();
			shitSplatterPS.decalName = "shit_decal";

			audioSource = GetComponent<AudioSource>();

			swarmCol = fliesMonsterPS.transform.GetComponent<SphereCollider>();
			anim = fliesMonsterPS.transform.GetComponent<Animator>();

			//Hittable
			GetComponent<EnemyHittable>().SetListener(this);
		}

		public override void Update()
		{
			if(isDead)
				return;

			// Distance is measured from the spawn point, not from the swarm, so a player within
			// minPlayerDistance of the origin is chased wherever the swarm is.
			if(Vector3.Distance(originPos, playerMaster.transform.position) < minPlayerDistance)
			{
				navAgent.SetDestination(playerMaster.transform.position);

				if(!isChasing)
				{
					isChasing = true;
					anim.SetTrigger(chaseToHash);	
				}
				else
				{
					//Disable the swarm collider to avoid fast player hit shit states
					if(Vector3.Distance(swarm.position, playerMaster.transform.position) < 1f)
						swarmCol.enabled = false;
					else
						swarmCol.enabled = true;
				}
			}
			else
			{
				// Once the swarm sits exactly on the origin, a swarm still marked as chasing fires
				// idle and turns its collider off.
				if(swarm.position != originPos)
				{
					if(isChasing)
					{
						isChasing = false;
						anim.SetTrigger(midleToHash);
						swarmCol.enabled = true;
					}
					
					navAgent.SetDestination(originPos);
				}
				else
				{
					if(isChasing)
					{
						isChasing = false;
						anim.SetTrigger(midleToHash);
						swarmCol.enabled = false;
					}
				}
			}
		}

		public override void TakeDamage(int damagePower, Vector3 hitPosition, Transform where)
		{
			if(isDead)
				return;
			
			health -= damagePower;
			if(health <= 0)
			{
				playerMaster.CallEventPlayerSetScore(scorePoints);
				
				fliesMonsterPS.transform.GetComponent<SphereCollider>().enabled = false;
				
				//Disable the NavMesh
				if(navAgent != null)
					navAgent.isStopped = true;

				fliesMonsterPS.StopPS();

				isDead = true;

				audioSource.Stop();

				((Behaviour)fliesMonsterPS.transform.GetComponent("Halo")).enabled = false;

				Destroy(gameObject, 4);
			}
			else
				fliesMonsterPS.SetRate(health);

			// Hits on the root object splatter, while hits on the swarm and rebound damage with no
			// transform emit flies blood. These effects and the sound below still run on the
			// killing hit.
			if(where != null)
			{
				if(where.name == this.name)
				{
					shitSplatterPS.EmitBlood(20);
				}
				else
				{
					fliesMonsterPS.TakeDamage();
				}
			}
			else
				fliesMonsterPS.TakeDamage();

			if(!audioSource.isPlaying)
				audioSource.PlayOneShot(shitSplattClip);
		}

		public override void DoEnemyAction (string action)
		{
			if(action == "hit_player" && !isDead)
				playerMaster.TakeFliesAttack(attackPower, this);
		}

		public override void ReboundAttack (int power)
		{
			// A rebound carries no position or hit transform, so it always takes the swarm-blood
			// branch.
			TakeDamage(power, Vector3.zero, null);
		}
	}
}
