/*
 * Contract for enemies: named actions, damage at a hit point, rebounded attacks and explosion
 * force.
 */
using UnityEngine;

public interface IEnemy
{
    void DoEnemyAction(string action);
	void DoHittableDamage(int damagePower, Vector3 hitPosition, Transform where);
    void ReboundAttack(int damagePower);
    void DoHittableExplosion(float explosionPower, Vector3 pos, float radius, float upm, ForceMode force);
}
