/*
 * Drives a hanging interior lamp that stays steady until Malfunction is called. After that, every
 * frame randomly picks a dim or bright state for both the light and the bulb textures. Blast hands
 * the wire and bulb over to physics and pushes them forward.
 */
using UnityEngine;

public class ChophouseInteriorLight : MonoBehaviour 
{
	// refs
	private Light interiorLight;
	private Rigidbody lightWire;
	private Rigidbody lightBulb;
	private Renderer lightBulbRenderer;

	public Texture lightOnTexture;
	public Texture lightOffTexture;
	public float ILminIntensity = 1.0f;
	public float ILmaxIntensity = 2.0f;
	public float ILminRange = 1.0f;
	public float ILmaxRange = 10.0f;
	public float blastForce = 100.0f;

	private bool wait = true;

	void Start () 
	{
		// All three lookups go through the "bulb" child; the Light may sit on it or on any of its
		// descendants.
		interiorLight = transform.Find("bulb").GetComponentInChildren<Light>();
		lightWire = transform.Find("wire").GetComponent<Rigidbody>();
		lightBulb = transform.Find("bulb").GetComponent<Rigidbody>();
		lightBulbRenderer = transform.Find("bulb").GetComponent<Renderer>();
	}
	
	void Update () 
	{
		if (wait) return;

		// Roughly 70% of frames go dim and 30% go bright, which gives an uneven flicker rather
		// than a regular blink.
		if (Random.Range(0f, 1f) < 0.7f)
		{
			interiorLight.intensity = ILminIntensity;
			interiorLight.range = ILminRange;
			lightBulbRenderer.material.mainTexture = lightOffTexture;
			lightBulbRenderer.material.SetTexture("_EmissionMap", lightOffTexture);
		}
		else
		{
			interiorLight.intensity = ILmaxIntensity;
			interiorLight.range = ILmaxRange;
			lightBulbRenderer.material.mainTexture = lightOnTexture;
			lightBulbRenderer.material.SetTexture("_EmissionMap", lightOnTexture);			
		}
	}

	public void Malfunction()
	{
		// Nothing here sets wait back to true, so once started the flicker runs for the life of
		// the component.
		wait = false;
	}

	public void Blast()
	{
		// Kinematic bodies ignore forces, so this flag must be cleared before AddForce has any
		// effect.
		lightWire.isKinematic = false;
		lightBulb.isKinematic = false;

		lightWire.AddForce(transform.forward * blastForce);
		lightBulb.AddForce(transform.forward * blastForce);
	}
}
