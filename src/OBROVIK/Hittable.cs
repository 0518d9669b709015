/*
 * Base class for damageable objects. It caches the AudioSource and the PlayerMaster on the object
 * named Player, and by default passes damage to a listener registered with SetListener. Subclasses
 * override TakeDamage and use the shared health, hitScore and isDestroyed fields.
 */
using UnityEngine;

namespace OBROVIK {
  public class Hittable : MonoBehaviour {

    public int hitScore = 0;
    public int health = 4;
    protected PlayerMaster playerMaster;
    protected AudioSource audioSource;
    protected bool isDestroyed;
    private IHittable iHittable;


    public virtual void Start() {
      if (playerMaster == null) {
        playerMaster = GameObject.Find("Player").GetComponent<PlayerMaster>();
      }
    }

    void OnEnable() {

      if (audioSource == null) {
        audioSource = GetComponent<AudioSource>();
      }


      // GameObject.Find does not see inactive objects, so if Player is inactive when this runs,
      // Find returns null and GetComponent throws.
      if (playerMaster == null) {
        playerMaster = GameObject.Find("Player").GetComponent<PlayerMaster>();
      }
    }

    public void SetListener(IHittable listener) {
      iHittable = listener;
    }

    public virtual void TakeDamage(int damagePower) {
      if (iHittable != null) iHittable.TakeDamage(damagePower);
    }

    


  }
}
