/*
 * Runs the burning-chophouse sequence. Init activates m03 and starts a countdown, while Ignite
 * sets the lamp flickering, the fly killer burning and the fire audio looping. BlastFlyKiller
 * wrecks the lamp, fly killer and TV and starts the fire effects. When the countdown reaches
 * timeToExplode, Explode clears the interior, plays the explosion, throws the door, knocks over
 * the street light and pipe, and hits the player if they are still inside. The wait flag gates
 * both Update and Ignite, and isExploded keeps the explosion to a single run.
 */
using UnityEngine;

namespace OBROVIK
{
	public class Chophouse : MonoBehaviour 
	{
		public AudioClip barrelsFireClip;
		public AudioClip explosionClip;
		private AudioSource audioSource;
		private FlyElectroKiller flyElectroKiller;
		private ChophouseTV tv;
		private ChophouseInteriorLight interiorLight;

		private Transform tapMesh;

		private Transform interior;

		// FX
		private ParticleSystem firePS;
		private ParticleSystem fliesPS;
		private ParticleSystem smokePS;
		private ParticleSystem sparksPS;
		private ParticleSystem fireExplosionPS;
		private ParticleSystem smokeExplosionPS;
		private ParticleSystem debrisExplosionPS;
		private ParticleSystem smokeDoorPS;
		private ParticleSystem smokeWindowPS;
		private ParticleSystem smokeSparksPS;
		private ParticleSystem fireDoorPS;

		// explosion
		private Transform door;
		private Transform pipe;
		private ChophouseLight streetLight;
		private float timeSinceInit;
		private bool isExploded;
		private bool isInitialized;
		private bool playerIsInside;
		/// <summary>
		/// Measured in Update calls, not seconds, because Update adds one per frame; at 60 frames
		/// per second the default 800 is about 13 seconds.
		/// </summary>
		public float timeToExplode = 800f;

		private bool wait = true;

		/* - NORMAL METHODS - */
		void Start () 
		{
			audioSource = GetComponent<AudioSource>();
			interior = transform.Find("chophouse_interior");
			flyElectroKiller = interior.Find("fly_killer").GetComponent<FlyElectroKiller>();
			interiorLight = interior.Find("light").GetComponent<ChophouseInteriorLight>();
			tapMesh = interior.Find("wine_machine");
			tv = interior.Find("tv").GetComponent<ChophouseTV>();
			
			// FX
			Transform fxContainer = transform.Find("fx_container");
			firePS = fxContainer.Find("fire_ps").GetComponent<ParticleSystem>();
			smokePS = fxContainer.Find("smoke_ps").GetComponent<ParticleSystem>();
			sparksPS = fxContainer.Find("sparks_ps").GetComponent<ParticleSystem>();
			fliesPS = fxContainer.Find("flies_ps").GetComponent<ParticleSystem>();
			fireExplosionPS = fxContainer.Find("fire_explosion_ps").GetComponent<ParticleSystem>();
			smokeExplosionPS = fxContainer.Find("smoke_explosion_ps").GetComponent<ParticleSystem>();
			debrisExplosionPS = fxContainer.Find("debris_explosion_ps").GetComponent<ParticleSystem>();
			smokeDoorPS = fxContainer.Find("smoke_door_ps").GetComponent<ParticleSystem>();
			smokeWindowPS = fxContainer.Find("smoke_window_ps").GetComponent<ParticleSystem>();
			smokeSparksPS = fxContainer.Find("smoke_sparks_ps").GetComponent<ParticleSystem>();
			fireDoorPS = fxContainer.Find("fire_door_ps").GetComponent<ParticleSystem>();
			
			// explosion
			door = interior.Find("door");
			pipe = transform.Find("chophouse_exterior").Find("pipe01");
			streetLight = transform.Find("chophouse_exterior").Find("street_lightbulb").GetComponentInChildren<ChophouseLight>();
		}

		void OnEnable()
		{
			// The same lookup is repeated in Init, so the reference is set whichever of the two
			// runs first; both expect an object tagged "Player" that carries a PlayerMaster.
			if (playerMaster == null)
				playerMaster = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMaster>();
		}

		public M03 m03;
		private PlayerMaster playerMaster;

		public void Init()
		{
			if (playerMaster == null)
				playerMaster = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMaster>();

			m03.gameObject.SetActive(true);
			isInitialized = true;

			wait = false;
		}

		public void TurnTVOn()
		{
			tv.PlaySoccer();
		}
		
		public void DamageTV()
		{
			tv.PlayWhiteNoise();
		}

		void Update () 
		{
			if (wait) return;

			// timeSinceInit keeps counting upward; isExploded makes any later call to Explode
			// return early.
			if (timeSinceInit >= timeToExplode)
			{
				Explode();

				// Re-raising wait halts Update after the explosion; because Ignite only acts while
				// wait is true, it becomes callable again from here.
				wait = true;
			}

			timeSinceInit++;
		}

		/* - SPECIFIC METHODS - */
		public void Ignite()
		{
			// Ignite only acts while wait is true, that is before Init has started the countdown
			// or after the explosion has re-raised the flag.
			if (!wait) return;

			interiorLight.Malfunction();
			flyElectroKiller.Ignite();
			audioSource.clip = barrelsFireClip;
			// PlayOneShot is used for the explosion sound later, so that sound plays over this
			// looping fire clip without replacing it.
			audioSource.loop = true;
			audioSource.Play();
		}

		public void BlastFlyKiller()
		{
			flyElectroKiller.Blast();
			interiorLight.Blast();
			DamageTV();

			StartFire();
		}

		public Transform GetTap()
		{
			return tapMesh;
		}

		public void StartFire()
		{
			firePS.Play();
			smokePS.Play();
			sparksPS.Play();
		}

		public void StopFire()
		{
			firePS.Stop();
			smokePS.Stop();
			sparksPS.Stop();
		}

		public void Explode()
		{
			if (isExploded) return;

			// kill player
			if (playerIsInside)
			{
				// playerIsInside is kept by the trigger callbacks below, so the player counts as
				// inside only between entering after Init and leaving.
				playerMaster.CallEventPlayerHealthDeduction(100);
			}

			// destroy chophouse interior objects
			foreach (Transform child in interior)
			{
				string childName = child.name;
				// Destroy takes effect at the end of the frame, so removing children while
				// enumerating interior does not disturb the loop; the door is among the kept
				// children because it is thrown just below.
				if (childName != "interiror_mesh" && childName != "door" && childName != "player_full_model") Destroy(child.gameObject);
			}

			// stop fire
			StopFire();
			fliesPS.Stop();

			// play explosion FX
			fireExplosionPS.Emit(100);
			// Emit spawns one-off bursts right away, while the door, window, sparks and door-fire
			// systems are started with Play and keep running until EndExplosion stops them.
			smokeExplosionPS.Emit(100);
			debrisExplosionPS.Emit(30);
			smokeDoorPS.Play();
			smokeWindowPS.Play();
			smokeSparksPS.Play();
			fireDoorPS.Play();

			// Resetting to identity makes the door's forward axis world +Z, so the 1500 push
			// always points the same way whatever the door's rotation was before.
			door.rotation = Quaternion.identity;
			Rigidbody doorRB = door.GetComponent<Rigidbody>();
			doorRB.isKinematic = false;
			doorRB.AddForce(door.transform.forward * 1500.0f);

			// play sound
			audioSource.PlayOneShot(explosionClip);

			// knock down street light
			streetLight.TakeDamage(10);

			// shake head cam
			playerMaster.CallEventPlayerShakeHead(0.8f, 0.6f);

			// knock down pipe
			pipe.GetComponent<Animator>().SetTrigger("pipe_fall");

			// end
			isExploded = true;
			// After 5 seconds EndExplosion stops the running explosion systems; isExploded is set
			// just before this, so repeated Explode calls return early.
			Invoke("EndExplosion", 5.0f);
		}

		void EndExplosion()
		{
			fireExplosionPS.Stop();
			smokeExplosionPS.Stop();
			debrisExplosionPS.Stop();
			smokeDoorPS.Stop();
			smokeWindowPS.Stop();
			smokeSparksPS.Stop();
			fireDoorPS.Stop();
		}

		void OnTriggerEnter(Collider col)
		{
			// Entries before Init or after the explosion are ignored, and the collider is matched
			// by object name rather than by tag.
			if (isExploded || !isInitialized) return;

			if (col.name == "Player")
			{
				playerMaster.CallEventShowMessageUI("A TASCA ESTÁ A ARDER! AFASTA-TE!");
				playerIsInside = true;
			}
		}

		void OnTriggerExit(Collider col)
		{
			// Exit is not gated on isInitialized, so leaving clears the message and the flag even
			// before Init.
			if (isExploded) return;

			if (col.name == "Player")
			{
				playerMaster.CallEventShowMessageUI(string.Empty);
				playerIsInside = false;
			}
		}

	}
}
