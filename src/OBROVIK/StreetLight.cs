/*
 * A breakable street light whose lights and emissive colour can be switched off and restored. The
 * first time it takes damage, it awards hitScore to the player and destroys its bulb.
 */
using UnityEngine;

namespace OBROVIK
{
	public class StreetLight : Hittable 
	{
		public AudioClip streetLampBlast;

		private GameObject bulbMesh;
		private Color lightMeshColor;

		public override void Start ()
		{
			base.Start();

			// Without a "bulb" child, the light's own object is used as the bulb, so damage then
			// destroys the whole light.
			if (transform.Find("bulb") != null)
				bulbMesh = transform.Find("bulb").gameObject;
			else
				bulbMesh = this.gameObject;

			// The starting emission colour is cached so TurnLightOn can restore it after
			// TurnLightOff has set it to black.
			lightMeshColor = bulbMesh.GetComponent<Renderer>().material.GetColor("_EmissionColor");
		}

		public virtual void TurnLightOn()
		{
			Light[] bulbLights = bulbMesh.GetComponentsInChildren<Light>();
			foreach (Light aLight in bulbLights)
			{
				aLight.enabled = true;
			}

			bulbMesh.GetComponent<Renderer>().material.SetColor("_EmissionColor", lightMeshColor);
		}

		public virtual void TurnLightOff()
		{
			Light[] bulbLights = bulbMesh.GetComponentsInChildren<Light>();
			foreach (Light aLight in bulbLights)
			{
				aLight.enabled = false;
			}

			bulbMesh.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.black);
		}

		public override void TakeDamage (int damagePower)
		{
			// isDestroyed makes the scoring and the Destroy happen only once.
			if (isDestroyed) return;

			if (playerMaster != null)
				playerMaster.CallEventPlayerSetScore(hitScore);

			isDestroyed = true;
			Destroy(bulbMesh);
		}

	}
}
