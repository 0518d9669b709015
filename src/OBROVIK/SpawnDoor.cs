/*
 * A spawn door that creates its enemy up front, disabled, at enemy_pos. When the player enters its
 * trigger, the door lights up and opens. The "door_opened" animation event enables the enemy and
 * closes the door, and "door_closed" turns the lights off. When "die" arrives through
 * DoEnemyAction, the enemy is moved back to enemy_pos and disabled again.
 */
using UnityEngine;

namespace OBROVIK
{
	public class SpawnDoor : MonoBehaviour, ITrigger, IEnemy
	{
		public AudioClip openClip;
		public AudioClip closeClip;

		private AudioSource audioSource;
		private Animator anim;
		private Material emissiveMaterial;

		private Trigger spawnTrigger;
		private bool isDoorOpen;

		// spawning
		public Enemy.EnemyType enemyToSpawn;

		private Enemy enemy;

		private Transform enemyPos;

		void Start () {
			audioSource = GetComponent<AudioSource>();
			anim = GetComponent<Animator>();

			Transform emissionMesh = transform.Find("emission_mesh");
			emissiveMaterial = emissionMesh.GetComponent<Renderer>().material;

			spawnTrigger = transform.Find("spawn_trigger").GetComponent<Trigger>();
			spawnTrigger.Setup(this, false);

			SetEnemy();
		}

		private void SetEnemy()
		{
			enemyPos = transform.Find ("enemy_pos");

			string enemyName = string.Empty;
			// Each enum value maps to the Resources prefab name loaded below.
			switch (enemyToSpawn) {
			case Enemy.EnemyType.M01:
				enemyName = "m01";
				break;
			case Enemy.EnemyType.M02:
				enemyName = "m02";
				break;
			case Enemy.EnemyType.M03:
				enemyName = "m03";
				break;
			case Enemy.EnemyType.M04:
				enemyName = "m04";
				break;
			}
			
			enemy = ((GameObject)Instantiate(Resources.Load(enemyName), enemyPos.position, enemyPos.rotation)).GetComponent<Enemy>();
			// Setup receives this door, whose DoEnemyAction handles the "die" action.
			enemy.Setup(this);
			enemy.Disable();
		}
		
		private void TurnLightsOn()
		{
			emissiveMaterial.SetColor("_EmissionColor", Color.yellow);
		}
		
		private void TurnLightsOff()
		{
			emissiveMaterial.SetColor("_EmissionColor", Color.black);
		}

		private void OpenDoor()
		{
			anim.SetTrigger("Open");
			audioSource.PlayOneShot(openClip);
			isDoorOpen = true;
		}
		
		public void CloseDoor()
		{
			anim.SetTrigger("Close");
			audioSource.PlayOneShot(closeClip);
			isDoorOpen = false;
		}

		private void OnAnimationEvent(string action)
		{
			switch (action)
			{
			case "door_opened":
				enemy.Enable();
				CloseDoor();
				break;
			case "door_closed":
				TurnLightsOff();
				break;
			}
		}

		// ITrigger
		public void DoTriggerAction(string action, Collider col)
		{
			// Only colliders tagged "Player" can open the door.
			if (col.tag != "Player") return;

			if (!isDoorOpen)
			{
				// Switching off the spawn trigger's collider, together with the isDoorOpen check,
				// stops re-entry while the door animates.
				spawnTrigger.GetComponent<BoxCollider>().enabled = false;

				TurnLightsOn();
				OpenDoor();
			}
		}

		// IEnemy
		public void ReboundAttack(int damagePower) {}
		public void DoEnemyAction(string action)
		{
			// check if it's defeated
			if (action == "die" && enemy != null)
			{
				enemy.ResetEnemy(enemyPos);
				enemy.Disable();
			}
		}
		public void DoHittableDamage(int damagePower, Vector3 hitPosition, Transform where) {}
		public void DoHittableExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force) {}
	}
}
