/*
 * Sits on a hittable collider and forwards damage and explosion hits to the IEnemy set through
 * SetListener; until one is set, hits are dropped.
 */
using UnityEngine;

public class EnemyHittable : MonoBehaviour {

	private IEnemy listener;
	
	public void SetListener(IEnemy ienemy)
	{
		this.listener = ienemy;
	}

	public void TakeDamage(int damagePower, Vector3 hitPosition, Transform where)
	{
		if(listener == null)
			return;
		
		listener.DoHittableDamage(damagePower, hitPosition, where);
	}

	public void TakeExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force)
	{
		if(listener != null)
			listener.DoHittableExplosion(explosionPower, pos, radius, upm, force);
	}
}
