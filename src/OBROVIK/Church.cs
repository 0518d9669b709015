/*
 * PlayBell plays the church bell, starts the flies and their buzz, and then flickers a light every
 * frame. Each frame picks the low or high intensity and range at random. StopFlies stops both
 * particle systems, disables the light and halts the flicker.
 */
using UnityEngine;

namespace OBROVIK
{
	public class Church : MonoBehaviour 
	{
		public AudioClip bellClip;
		public AudioClip fliesbUZZClip;
		private AudioSource audioSource;

		private ParticleSystem fliesParticles;
		private ParticleSystem smokeParticles;

		private Light redLight;
		public float ILminIntensity = 2.0f;
		public float ILmaxIntensity = 4.0f;
		public float ILminRange = 30.0f;
		public float ILmaxRange = 40.0f;

		private bool wait = true;
		
		void Start () 
		{
			audioSource = GetComponent<AudioSource>();

			Transform fxContainer = transform.Find("fx_container");
			fliesParticles = fxContainer.Find("flies_ps").GetComponent<ParticleSystem>();
			smokeParticles = fxContainer.Find("smoke_ps").GetComponent<ParticleSystem>();

			redLight = fxContainer.Find("white_light").GetComponent<Light>();
		}

		void Update () 
		{
			if (wait) return;

			// About 70% of frames use the low values and 30% use the high ones.
			if (Random.Range(0f, 1f) < 0.7f)
			{
				redLight.intensity = ILminIntensity;
				redLight.range = ILminRange;
			}
			else
			{
				redLight.intensity = ILmaxIntensity;
				redLight.range = ILmaxRange;
			}
		}

		public void PlayBell()
		{
			audioSource.PlayOneShot(bellClip);

			fliesParticles.Play();
			audioSource.PlayOneShot(fliesbUZZClip);

			wait = false;
		}

		public void StopFlies()
		{
			fliesParticles.Stop();
			smokeParticles.Stop();
			redLight.enabled = false;

			// Setting wait again stops Update from changing the now-disabled light.
			wait = true;
		}
	}
}
