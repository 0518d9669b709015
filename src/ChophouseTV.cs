/*
 * Switches a TV between two modes, each pairing an audio clip on the object's AudioSource with a
 * material on the child renderer named tv_screen. Start caches both references, so it must run
 * before either Play method.
 */
using UnityEngine;

public class ChophouseTV : MonoBehaviour {
  public AudioClip soccerClip;
  public AudioClip whiteNoiseClip;
  public Material soccerTexture;
  public Material whiteNoiseTexture;
  private Renderer screenRenderer;

  private AudioSource audioSource;

  void Start() {
    audioSource = GetComponent<AudioSource>();
    // The child must be named exactly tv_screen; if it is not, Find returns null and this line
    // throws.
    screenRenderer = transform.Find("tv_screen").GetComponent<Renderer>();
  }

  public void PlaySoccer() {
    audioSource.Stop();
    audioSource.clip = soccerClip;
    audioSource.Play();
    screenRenderer.material = soccerTexture;
  }

  public void PlayWhiteNoise() {
    screenRenderer.material = whiteNoiseTexture;
    audioSource.Stop();
    audioSource.clip = whiteNoiseClip;
    audioSource.volume = 0.2f;
    audioSource.loop = true;
    audioSource.Play();
  }
}
