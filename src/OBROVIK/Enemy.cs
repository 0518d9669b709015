/*
 * Base melee enemy that chases the player on a NavMesh, attacks in range, reacts to hits, and on
 * death goes ragdoll, awards score and drops an item. Hits arrive from EnemyHittable parts on the
 * rigged body, which route to DoHittableDamage and DoHittableExplosion. Update sets the isRunning,
 * isAttacking and isHitting flags and fires Animator triggers, and animation events through
 * OnAnimationEvent clear them again. ResetEnemy returns a dead enemy to its starting state so the
 * object can be reused after Enable.
 */
using UnityEngine;
using UnityEngine.AI;

namespace OBROVIK {
	public class Enemy : MonoBehaviour, IEnemy
	{
		public enum EnemyType
		{
			M01,
			M02,
			M03,
			M04
		}

		public bool DEBUG;
		public int attackPower;
		public int scorePoints;
		/// <summary>
		/// Dropped on death; when not assigned in the inspector, Start creates a random one.
		/// </summary>
		public Item dropItem;

		protected AudioSource audioSource;
		public AudioClip attackAudioClip;
		public AudioClip deadAudioClip;
		public AudioClip footstepAudioClip;
		public AudioClip bodyExplodeAudioClip;
		public AudioClip bodyDissolveAudioClip;

		public float distanceStop = 1.6f;

		protected Animator anim;
		protected Rigidbody[] ragDoll;
		protected Transform rootBone;

		protected IEnemy listener;

		protected bool isIdle = false;
		protected bool isRunning = false;
		protected bool isAttacking = false;
		protected bool isHitting = false;
		protected bool isDead = false;

		protected NavMeshAgent navAgent;

		/// <summary>
		/// ResetEnemy restores this to 100. It may go negative, and Die turns that overkill into
		/// ragdoll force.
		/// </summary>
		protected int health = 100;

		protected string prefix = string.Empty;

		/// <summary>
		/// Position of the last damaging hit, which Die scales by hitForce and applies to each
		/// ragdoll body.
		/// </summary>
		private Vector3 hitPos;

		protected int maxHitPower = 400;

		protected ParticleSystem fliesPS;
		protected BloodSplatterPS bloodSplattersPS;

		protected PlayerMaster playerMaster;

		/// <summary>
		/// Parameter names are hashed once so triggers and bools are set without string lookups.
		/// </summary>
		protected int idleToHash = Animator.StringToHash("Idle");
		protected int runToHash = Animator.StringToHash("Run");
		protected int attackToHash = Animator.StringToHash("Attack");
		protected int hitToHash = Animator.StringToHash("Hit");
		protected int dieToHash = Animator.StringToHash("Die");

		/// <summary>
		/// Subclasses must assign rootBone before calling this, because every EnemyHittable under
		/// it is registered here.
		/// </summary>
		public virtual void Start()
		{
			audioSource = GetComponent<AudioSource>();
			if(!DEBUG)
				audioSource.Play();

			anim = GetComponent<Animator>();
			if(navAgent == null && GetComponent<NavMeshAgent>() != null)
				navAgent = GetComponent<NavMeshAgent>();

			Transform FXCont = this.transform.Find("FXContainer");

			if(FXCont != null)
			{
				// These are found only when an FXContainer child exists; otherwise fliesPS and
				// bloodSplattersPS stay null.
				fliesPS = FXCont.Find("flies_ps").GetComponent<ParticleSystem>();
				bloodSplattersPS = FXCont.Find("blood_ps").GetComponent<BloodSplatterPS>();
			}

			//Register as listener of every hittable part of the ragdoll body
			foreach(EnemyHittable e in rootBone.GetComponentsInChildren<EnemyHittable>())
				e.SetListener(this);

			if(dropItem == null)
				LoadDropItem();
		}

		private void LoadDropItem()
		{
			GameObject obj;
			// Any item type without its own case falls back to the wine bottle prefab.
			switch(Util.GetRandomEnum<Item.ItemType>())
			{
				case Item.ItemType.GAS_CANISTER:
					obj = (GameObject) GameObject.Instantiate(Resources.Load("item_gas_canister"));
					break;

				case Item.ItemType.SHELLS:
					obj = (GameObject) GameObject.Instantiate(Resources.Load("item_shells"));
					break;

				case Item.ItemType.WINE_BOTTLE:
					obj = (GameObject) GameObject.Instantiate(Resources.Load("item_wine_bottle"));
					break;

				case Item.ItemType.WINE_CARBOY:
					obj = (GameObject) GameObject.Instantiate(Resources.Load("item_wine_carboy"));
					break;

				default:
					obj = (GameObject) GameObject.Instantiate(Resources.Load("item_wine_bottle"));
					break;
			}

			// The item is parented to the enemy and kept inactive until Die detaches and spawns
			// it.
			dropItem = obj.GetComponent<Item>();
			dropItem.transform.parent = this.transform;
			dropItem.transform.position = this.transform.position;
			dropItem.gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs once both the object and the component are active, so after Enable it finds the
		/// player and sends the agent toward them.
		/// </summary>
		public virtual void OnEnable()
		{
			GetPlayer();

			if(navAgent == null && GetComponent<NavMeshAgent>() != null)
				navAgent = GetComponent<NavMeshAgent>();

			if(!DEBUG && navAgent != null && playerMaster != null)
			{
				navAgent.SetDestination(playerMaster.transform.position);
				navAgent.isStopped = false;
			}
		}
		
		private bool GetPlayer()
		{
			// Searches for the Player-tagged object only while playerMaster is unset, and returns
			// true only when this call found it.
			if(playerMaster == null && GameObject.FindGameObjectWithTag("Player") != null)
			{
				playerMaster = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMaster>();
				return true;
			}

			return false;
		}

		public virtual void OnDisable()
		{
		}

		/// <summary>
		/// ResetEnemy leaves the component disabled, so a reset enemy stays inert until this is
		/// called.
		/// </summary>
		public virtual void Enable()
		{
			this.gameObject.SetActive(true);
			this.enabled = true;
		}
		
		public virtual void Disable()
		{
			this.gameObject.SetActive(false);
			this.enabled = false;
		}

		public virtual void Setup(IEnemy cb)
		{
			listener = cb;
		}

		public virtual void Update()
		{
			if(DEBUG)
				return;

			if(isDead || playerMaster == null)
				return;

			//If the character died, the zombie isn't valid
			if(playerMaster.isDead)
			{
				anim.SetTrigger(idleToHash);
				// With playerMaster cleared, every later Update returns early and the enemy stays
				// idle.
				playerMaster = null;
				return;
			}

			//If the player is near enough, attack
			if(navAgent.remainingDistance <= navAgent.stoppingDistance) 
			{
				navAgent.isStopped = true;
				// isAttacking stays true until the "attack_done" event, so the attack trigger
				// fires once per attack instead of every frame.
				if(!isAttacking)
				{
					ResetBools();

					isAttacking = true;
					anim.SetTrigger(attackToHash);
				}
			}
			//Else, chase the player
			else
			{
				// While a hit reaction or an attack plays, the agent neither resumes nor repaths.
				if(!isHitting && !isAttacking)
				{
					if(!isRunning)
					{
						navAgent.isStopped = false;
						ResetBools();

						isRunning = true;
						anim.SetBool(runToHash, isRunning);
					}

					navAgent.SetDestination(playerMaster.transform.position);
				}
			}
		}

		//Check if the player is in alighment to the monster
		protected bool IsPlayerOnSight(Vector3 enemyPosition, Vector3 enemyDirection)
		{
			bool foundPlayer = false;
			RaycastHit rayHit;
			// True only when the first collider hit within 1000 units is tagged Player, so
			// anything in between blocks sight.
			if(Physics.Raycast(enemyPosition, enemyDirection, out rayHit, 1000f) && rayHit.transform.tag == "Player")
				foundPlayer = true;

			return foundPlayer;
		}
		
		public virtual void TakeDamage(int damagePower, Vector3 hitPosition, Transform where)
		{
			if(isDead)
				return;
			
			hitPos = hitPosition;
			
			health -= damagePower;
			if(health <= 0)
			{
				Die();
				return;
			}
			
			TakeHit();
		}

		public virtual void TakeExplosion(int explosionPower) { }
		
		protected void TakeHit()
		{ 
			// A hit during a running hit reaction still costs health in TakeDamage, but it plays
			// no new blood or animation.
			if(isHitting)
				return;
			
			bloodSplattersPS.EmitBlood(10);
			
			ResetBools();
			
			isHitting = true;
			anim.SetTrigger(hitToHash);
			
			// The agent stays stopped until Update resumes running after "hit_done" clears
			// isHitting.
			if(navAgent != null)
				navAgent.isStopped = true;
		}
		
		/// <summary>
		/// Called from animation events. "do_attack" hurts nobody once Update has cleared
		/// playerMaster on the player's death.
		/// </summary>
		public virtual void OnAnimationEvent(string action)
		{
			switch(action)
			{
				case "hit_done":
					isHitting = false;
					break;
				case "do_attack":
					if(playerMaster != null)
						playerMaster.CallEventPlayerHealthDeduction(attackPower);
					audioSource.PlayOneShot(attackAudioClip);
					break;
				case "attack_done":
					if(playerMaster != null)
						navAgent.SetDestination(playerMaster.transform.position);
					isAttacking = false;
					break;
			}
		}
		
		/// <summary>
		/// Clears every movement flag along with its Animator bool or pending trigger, so only the
		/// state set after the call is active.
		/// </summary>
		protected void ResetBools()
		{
			isIdle = false;
			isRunning = false;
			isAttacking = false;
			isHitting = false;
			
			anim.SetBool(idleToHash, isIdle);
			anim.SetBool(runToHash, isRunning);
			anim.ResetTrigger(attackToHash);
			anim.ResetTrigger(hitToHash);
		}
		
		protected void CallListener()
		{
			if(listener != null)
				listener.DoEnemyAction("die");
		}
		
		public virtual void ResetEnemy(Transform toPos = null)
		{
			ResetBools();
			anim.ResetTrigger(dieToHash);
			anim.StopPlayback();
			// Rebind returns the Animator to its default state, undoing the disable done in Die.
			anim.Rebind();
			anim.enabled = true;
			
			if(navAgent != null)
			{
				navAgent.isStopped = true;
				navAgent.ResetPath();
			}
			
			if(ragDoll != null)
			{
				// Refreezes each part, re-enables the collider that DisableColliders turned off,
				// and registers this enemy as its listener again.
				foreach(Rigidbody r in ragDoll)
				{
					r.isKinematic = true;
					r.transform.GetComponent<Collider>().enabled = true;
					
					r.transform.GetComponent<EnemyHittable>().SetListener(this);
				}
			}
			
			isDead = false;
			health = 100;
			
			// Update does nothing until Enable is called.
			this.enabled = false;
			
			ParticleSystem.NoiseModule noise = fliesPS.noise;
			// Restores the calm flies motion that Die raised to 10.
			noise.strength = new ParticleSystem.MinMaxCurve(0.25f, -0.25f);
			
			fliesPS.Play();

			if(toPos != null)
			{
				this.transform.position = toPos.position;
				this.transform.rotation = toPos.rotation;
			}
		}
		
		public virtual void Die()
		{
			anim.SetTrigger(dieToHash);
			anim.StopPlayback();
			anim.enabled = false;
			audioSource.Stop();
			audioSource.PlayOneShot(deadAudioClip);
			
			bloodSplattersPS.EmitBlood(5);
			
			//Disable the NavMesh
			if(navAgent != null)
				navAgent.isStopped = true;
			
			//Explode so strong the body
			if(ragDoll != null)
			{
				// Health is zero or below here, so overkill sets the push: -5 gives 200, -20 gives
				// 800, which is capped to 400, and exactly 0 gives no push.
				float hitForce = Mathf.Abs(health * 40f);
				
				if(hitForce > maxHitPower)
					hitForce = maxHitPower;

				foreach(Rigidbody r in ragDoll)
				{
					r.isKinematic = false;

					r.AddForce(hitPos * hitForce, ForceMode.Force);
				}
			}

			ParticleSystem.NoiseModule noise = fliesPS.noise;
			noise.strength = new ParticleSystem.MinMaxCurve(10f, -10f);

			fliesPS.Stop();

			playerMaster.CallEventPlayerSetScore(scorePoints);

			// The item is detached before activation, so it stays where the body fell.
			if(dropItem != null)
			{
				dropItem.transform.parent = null;
				dropItem.gameObject.SetActive(true);
				dropItem.Spawn();
			}

			// TakeDamage and DoHittableExplosion check this flag and ignore any later hits.
			isDead = true;

			//Wait 2 secs to disable the distmembered mods
			Invoke("DisableColliders", 2f);
		}

		/// <summary>
		/// Freezes each ragdoll part and turns off its collider, so the parts stop simulating and
		/// take no more hits.
		/// </summary>
		private void DisableColliders()
		{
			if(ragDoll != null)
			{
				foreach(Rigidbody r in ragDoll)
				{
					r.isKinematic = true;
					r.transform.GetComponent<Collider>().enabled = false;
				}
			}

			audioSource.PlayOneShot(bodyDissolveAudioClip);
		}

		public virtual void DoEnemyAction(string action) { }

		/// <summary>
		/// EnemyHittable calls this, and the virtual TakeDamage lets subclasses such as M01 filter
		/// hits by body part.
		/// </summary>
		public void DoHittableDamage(int damagePower, Vector3 hitPosition, Transform where)
		{
			TakeDamage (damagePower, hitPosition, where);
		}

		public virtual void ReboundAttack(int power) { }

		/// <summary>
		/// Ragdolls the body from any explosion without checking remaining health, and marks the
		/// enemy dead without a drop item or listener call. A dead enemy ignores it.
		/// </summary>
		public virtual void DoHittableExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force)
		{
			if(isDead)
				return;

			// Health is reduced but never compared: 100 health and power 12.7 leaves 88, and the
			// enemy is still marked dead below.
			health -= Mathf.FloorToInt(explosionPower);

			anim.StopPlayback();
			anim.enabled = false;

			bloodSplattersPS.EmitBlood(5);
			
			//Disable the NavMesh
			if(navAgent != null)
				navAgent.isStopped = true;
			
			//Explode so strong the body
			if(ragDoll != null)
			{
				foreach(Rigidbody r in ragDoll)
				{
					r.isKinematic = false;

					// Unity's explosion force falls off with each part's distance from pos within
					// radius, and upm is passed as the upwards modifier.
					r.AddExplosionForce(explosionPower, pos, radius, upm, force);
				}
			}

			ParticleSystem.NoiseModule noise = fliesPS.noise;
			noise.strength = new ParticleSystem.MinMaxCurve(10f, -10f);
			
			fliesPS.Stop();

			playerMaster.CallEventPlayerSetScore(scorePoints);

			isDead = true;
		}
	}
}
