/*
 * Shotgun with a six-round magazine. Fire uses the base ammo decrement, then casts six randomly
 * spread pellet rays that share firePower, and plays muzzle particles and a light animation.
 * Reload moves rounds from totalAmmo into the magazine. DoAction plays the open, reload and close
 * barrel clips and sounds by name.
 */
using UnityEngine;

namespace OBROVIK
{
    public class Shotgun : Weapon
    {
        Animation reloadAnim;
        Animator FXAnim;
        public Light shootLight;
        ParticleSystem sparksPS;
        ParticleSystem firePS;

        public AudioClip shotgunFireClip;
        public AudioClip shotgunDoReloadClip;
        public AudioClip shotgunOpenBarrelsClip;
        public AudioClip shotgunCloseBarrelsClip;
        public AudioClip shotgunDryFireClip;

        /// <summary>
        /// Hashed once so each trigger call avoids a string lookup.
        /// </summary>
        int shootToHash = Animator.StringToHash("Shoot");

        void Start()
        {
            reloadAnim = GetComponent<Animation>();
            FXAnim = shootLight.GetComponent<Animator>();
            // Magazine capacity that Reload and CanReload compare against.
            loadAmmo = 6;
            // FXContainer and its sparks_ps and fire_ps children must exist, or Start throws.
            Transform FXContainer = transform.Find("FXContainer");
            sparksPS = FXContainer.Find("sparks_ps").GetComponent<ParticleSystem>();
            firePS = FXContainer.Find("fire_ps").GetComponent<ParticleSystem>();
            audioSource = GetComponent<AudioSource>();
        }

        override public void Reload()
        {
            if (!CanReload())
                return;
            

            // Example: ammo 2 and totalAmmo 3 give toReload 4, more than the reserve holds, so
            // ammo becomes 5 and totalAmmo 0.
            int toReload = loadAmmo - ammo;
            if (totalAmmo >= toReload)
            {
                totalAmmo -= toReload;
                ammo += toReload;
            }
            else {
                ammo += totalAmmo;
                totalAmmo = 0;
            }
        }


        override public void DryFire()
        {
            // Weapon's DryFire is empty, so this only adds the click sound.
            base.DryFire();
            audioSource.PlayOneShot(shotgunDryFireClip);
        }

        override public void Fire()
        {
            // Decrements ammo; this method does not check HasAmmo itself.
            base.Fire();
            audioSource.PlayOneShot(shotgunFireClip);
            Transform t = shootFrom.parent;
            RaycastHit hitInfo;
            int pellets = 6;
            // firePower / pellets is integer division, so the value is already floored before
            // rounding. For example, firePower 50 gives 8 per pellet, 48 in total.
            int pelletPower = Mathf.RoundToInt((firePower / pellets));
            Vector3 offset;
            Vector3 direction;
            for (int i = 0; i < pellets; i++)
            {
                // An offset of up to 20 units perpendicular to the barrel is turned to a random
                // angle around it. Added to a 1000-unit forward vector, it gives a cone of about
                // 1.15 degrees.
                offset = t.up * Random.Range(0f, 20f);
                offset = Quaternion.AngleAxis(Random.Range(0f, 360f), t.forward) * offset;
                direction = t.TransformDirection(Vector3.forward) * 1000f + offset;
                if(DEBUG)
                {
                    Debug.DrawRay(shootFrom.position, direction, Color.red, 2);
                }
				if (Physics.Raycast(shootFrom.position, direction, out hitInfo, 1000f))
            	{
                	switch(hitInfo.transform.tag)
                	{
                        case "Enemy":
                            // The knockback direction is shootFrom's forward, not the pellet's
                            // spread direction.
                            hitInfo.transform.GetComponent<EnemyHittable>().TakeDamage(pelletPower, shootFrom.transform.forward, hitInfo.transform);
                        break;
                        case "Hittable":
                            hitInfo.transform.GetComponent<Hittable>().TakeDamage(pelletPower);
                    	break;
                	}
            	}
	        }

			sparksPS.Emit(10);
			firePS.Emit(1);
			// Resetting first clears any trigger still pending from an earlier shot before it is
			// set again.
			FXAnim.ResetTrigger(shootToHash);
			FXAnim.SetTrigger(shootToHash);
        }

        public override void DoAction(string action)
        {
            switch (action)
            {
                case "open_barrels":
                    // Stopping first lets the clip restart even if the other barrel clip is still
                    // playing.
                    reloadAnim.Stop();
                    reloadAnim.Play("open_barrels");
                    audioSource.PlayOneShot(shotgunOpenBarrelsClip);
                    break;
                case "do_reload":
                    // Only a sound; the ammo transfer happens in Reload.
                    audioSource.PlayOneShot(shotgunDoReloadClip);
                    break;
                case "close_barrels":
                    reloadAnim.Stop();
                    reloadAnim.Play("close_barrels");
                    audioSource.PlayOneShot(shotgunCloseBarrelsClip);
                    break;
            }
        }
    }
}
