/*
 * A Hittable that subtracts each hit's damagePower from health. At zero or below it hides its
 * mesh, emits 60 child particles, plays its clip and destroys itself after one second, and it
 * ignores any later hits.
 */
using UnityEngine;

namespace OBROVIK {
  public class MailBox : Hittable {
    
    public AudioClip mailboxClip;
    public override void Start() {
      base.Start();

    }


    public override void TakeDamage(int damagePower) {
      if (isDestroyed == true) return;
      
      health -= damagePower;
      
      if (health <= 0) {
        isDestroyed = true;
        GetComponent<MeshRenderer>().enabled = false;
        transform.GetComponentInChildren<ParticleSystem>().Emit(60);
        
        audioSource.PlayOneShot(mailboxClip);
        Destroy(gameObject, 1.0f);
      }
    }

  }
}
