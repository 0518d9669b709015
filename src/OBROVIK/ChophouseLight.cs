/*
 * A Hittable light that runs the base damage handling, then switches off its child Light and
 * deactivates its object, as Chophouse.Explode triggers.
 */
using UnityEngine;

namespace OBROVIK
{
	public class ChophouseLight : Hittable 
	{
		public override void TakeDamage (int damagePower)
		{
			base.TakeDamage(damagePower);

			// switch off lights
			GetComponentInChildren<Light>().enabled = false;
			gameObject.SetActive(false);
		}
	}
}
