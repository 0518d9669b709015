/*
 * Drives a fly-zapper effect. Ignite plays the shock particles and sound and starts a per-frame
 * flicker of the bars. Blast bursts 60 blast particles, swaps to the blast sound and blackens the
 * bars. Start caches the children under fx_container and fly_killer_bars, so it must run before
 * either call.
 */
using UnityEngine;

public class FlyElectroKiller : MonoBehaviour {
  public AudioClip shockClip;
  public AudioClip blastClip;
  private AudioSource audioSource;
  private ParticleSystem shockParticles;
  private ParticleSystem blastParticles;
  private Transform bars;
  private Material barsMaterial;
  private Color origColor;
  /// <summary>
  /// While true, Update does nothing; Ignite clears it to start the flicker.
  /// </summary>
  bool wait = true;

  void Start() {
    audioSource = GetComponent<AudioSource>();
    Transform fxContainer = transform.Find("fx_container");
    shockParticles = fxContainer.Find("shock_ps").GetComponent<ParticleSystem>();
    blastParticles = fxContainer.Find("blast_ps").GetComponent<ParticleSystem>();
    bars = transform.Find("fly_killer_bars");
    // Renderer.material returns this renderer's own material instance, so the color changes below
    // affect only these bars.
    barsMaterial = bars.GetComponent<Renderer>().material;
    origColor = barsMaterial.color;
    
  }

  public void Ignite() {
    shockParticles.Play();
    audioSource.PlayOneShot(shockClip);
    wait = false;
   
  }

  public void Blast() {
    blastParticles.Emit(60);
     audioSource.Stop();
     audioSource.PlayOneShot(blastClip);
     barsMaterial.color = Color.black;
  }

  void Update() {
    if (wait == true) return;

    float range = Random.Range(0.0f, 1.0f);
    // Each frame draws a value in [0, 1]; about 60% of frames show black and the rest show the
    // original color.
    if (range <= 0.6) {
      barsMaterial.color = Color.black;
    }
    else {
      barsMaterial.color = origColor;
    }
    
  }
}
