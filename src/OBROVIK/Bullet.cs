/*
 * When it hits an object named Player, deals bulletPower damage through the PlayerMaster on the
 * Player-tagged object, and it destroys itself on any collision.
 */
using UnityEngine;

namespace OBROVIK {
  public class Bullet : MonoBehaviour {
    
    private PlayerMaster playerMaster;
    public int bulletPower;

    void Start() {
      
    }


    void OnCollisionEnter(Collision col) {

      if(col.transform.name == "Player" && GameObject.FindGameObjectWithTag("Player")!= null) {
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMaster>().CallEventPlayerHealthDeduction(bulletPower);
      }
      Destroy(gameObject);
      
      
    }
  }
}
