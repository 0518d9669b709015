/*
 * A Hittable that breaks on its first hit of any power. It awards hitScore to the player, emits 20
 * debris particles from its child system, hides its mesh, plays the break clip and destroys itself
 * after two seconds.
 */
using UnityEngine;

namespace OBROVIK {
  public class Plant : Hittable {
    public AudioClip vaseBreak;
    private ParticleSystem debrisPS;
    public override void Start() {
      base.Start();

      debrisPS = GetComponentInChildren<ParticleSystem>();
    }
  
    public override void TakeDamage(int damagePower) {
      if (isDestroyed == true) return;
      if (playerMaster != null) {
        playerMaster.CallEventPlayerSetScore(hitScore);
      }
      isDestroyed = true;

      debrisPS.Emit(20);
      GetComponent<MeshRenderer>().enabled = false;
      audioSource.PlayOneShot(vaseBreak);

      

      Destroy(gameObject, 2.0f);


    }

  }
}
