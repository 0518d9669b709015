/*
 * Links the swarm's particle system to its FliesMonster. Particle collisions with an object named
 * Player become "hit_player" actions, hits on its own EnemyHittable pass through as damage, and
 * SetRate and StopPS control emission and sound.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBROVIK {
	public class FliesMonsterPS : MonoBehaviour, IEnemy
	{
		private IEnemy iEnemy;
		private ParticleSystem fliesMonsterPS;
		private List<ParticleCollisionEvent> colEvents;

		public BloodSplatterPS bloodSplatterPS;	

		AudioSource audioSource;

		void Start()
		{
			fliesMonsterPS = GetComponent<ParticleSystem>();

			bloodSplatterPS.decalName = "flies_decal";

			GetComponent<EnemyHittable>().SetListener(this);

			// The sound comes from the parent's AudioSource, so StopPS silences the whole monster.
			audioSource = transform.parent.GetComponent<AudioSource>();
		}

		public void SetListener(IEnemy listener)
		{
			iEnemy = listener;
		}

		public void SetRate(float value)
		{
			var emission = fliesMonsterPS.emission;
			// The rate is a third of the given value, so 90 gives 30 particles per second.
			emission.rateOverTime = new ParticleSystem.MinMaxCurve(value / 3);
		}

		public void StopPS()
		{
			fliesMonsterPS.Stop();
			audioSource.Stop();
		}

		public void TakeDamage()
		{
			bloodSplatterPS.transform.position = transform.position;
			bloodSplatterPS.EmitBlood(3);
		}

		void OnParticleCollision(GameObject other)
		{
			if(other.name != "Player")
				return;

			if(iEnemy != null)
				iEnemy.DoEnemyAction("hit_player");
		}

		public void DoEnemyAction(string action) { }
		
		public void DoHittableDamage(int damagePower, Vector3 hitPosition, Transform where)
		{
			if(iEnemy != null)
				iEnemy.DoHittableDamage(damagePower, hitPosition, where);
		}

		public void ReboundAttack(int damagePower) { }
		
		public void DoHittableExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force) { }
	}
}
