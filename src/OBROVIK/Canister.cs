/*
 * Throwable canister weapon. Fire detaches it from the player at the shoot point, launches it with
 * physics and schedules Explode after a random one to three seconds. Explode damages tagged
 * colliders within blastRadius, then hides the canister and freezes it while its explosion sound
 * plays.
 */
using UnityEngine;

namespace OBROVIK
{
    public class Canister : Weapon
    {
        public AudioClip hitClip;
        public AudioClip pressureClip;
        public AudioClip explodeClip;
		public float throwForce = 1000f;
		public float blastRadius = 50f;
        public int explosionPower = 1000;

        Rigidbody rb;

        void Start() 
		{    
			audioSource = GetComponent<AudioSource> ();
            rb = GetComponent<Rigidbody>();
            // Requires a scene object named "Player" with a PlayerMaster; Fire reads its shoot
            // point.
            playerMaster = GameObject.Find("Player").GetComponent<PlayerMaster>();
		}

		void Update () 
		{
		
		}

        void Explode()
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, blastRadius);
            foreach (Collider cc in colliders)
            {
                switch (cc.tag)
                {
                    case "Hittable":
                        cc.transform.GetComponent<Hittable>().TakeDamage(explosionPower);
                        break;
                    case "Enemy":
                        // Enemies without a Rigidbody are skipped because the explosion call
                        // applies a physics force; the upward modifier passed is 0.
                        if (cc.transform.GetComponent<Rigidbody>() != null)
                        {
                            cc.transform.GetComponent<EnemyHittable>().TakeExplosion(explosionPower, transform.position, blastRadius,
                                0f, ForceMode.Force);
                        }
                        break;
                }
            }
            
            // The pressure hiss started in Fire is cut before the blast clip. Only the renderer,
            // physics and collider are switched off, so the object and its AudioSource stay alive.
            audioSource.Stop();
            audioSource.PlayOneShot(explodeClip);
            GetComponent<MeshRenderer>().enabled = false;
            rb.isKinematic = true;
            GetComponent<Collider>().enabled = false;
        }

        override public void Fire()
        {
            transform.parent = null;
            transform.position = playerMaster.GetShootFrom().position;
            rb.isKinematic = false;
            // ForceMode.Force given in a single call acts for one physics step, so the launch
            // speed is throwForce times that step divided by the mass.
            rb.AddForce(playerMaster.GetShootFrom().forward * throwForce, ForceMode.Force);
            audioSource.PlayOneShot(pressureClip);
            // Unlike the base Fire, this does not decrement ammo.
            Invoke("Explode", Random.Range(1f, 3f));
        }

        void OnCollisionEnter(Collision col)
        {
            audioSource.PlayOneShot(hitClip);
        }
    }
}
