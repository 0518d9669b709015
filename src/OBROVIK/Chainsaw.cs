/*
 * Melee chainsaw that burns fuel every frame and spins its exhaust part, faster while firing. Fire
 * switches the spin animation to high speed and raycasts one unit ahead for a hit. StopFire
 * returns it to idle speed. It never uses ammo and cannot be reloaded.
 */
using UnityEngine;

namespace OBROVIK
{
    public class Chainsaw : Weapon
    {
        Animation anim;
        bool isFiring;
        Transform exhaust;


        public float gasConsuption = 0.01f;

        void Start()
        {
            anim = GetComponent<Animation>();
            anim["chainsaw_spin"].speed = 4;
            // Starts unavailable, although Weapon defaults this flag to true.
            isAvailable = false;
            // The child name must match the model's node name exactly, spelling included.
            exhaust = Util.FindChild(transform, "cahinsaw_engine_head");
        }

        void Update()
        {
            // Each frame pays this base cost plus a second deduction below. With 0.01 that is 0.02
            // per frame when idle and 0.06 per frame while firing. The cost is per frame, not
            // scaled by time.
            fuel -= gasConsuption;
            if (isFiring)
            {
                fuel -= gasConsuption * 5;
                exhaust.Rotate(0, gasConsuption * 2300f, 0);
            }
            else
            {
                fuel -= gasConsuption;
                exhaust.Rotate(0, gasConsuption * 1100f, 0);
            }
        }

        void OnEnable()
        {
            // OnEnable can run before Start, while anim is still unassigned.
            if(anim != null)
            {
                anim.Play();
            }
        }

        void OnDisable()
        {
            if(anim != null)
            {
                anim.Stop();
            }
        }

        public override void Fire()
        {
            // The fast spin is set only on the first Fire after StopFire clears the flag.
            if (!isFiring)
            {
                isFiring = true;
                anim["chainsaw_spin"].speed = 15;
            }
            // Aims along the parent's forward, while the damage direction below uses shootFrom's
            // own forward.
            Vector3 direction = shootFrom.parent.forward;
            bool debug = true;
            if (debug)
            {
                Debug.DrawRay(shootFrom.position, direction, Color.red, 2);
            }
            RaycastHit hitInfo;
            // Reach is one unit, and only the first collider hit counts.
            if (Physics.Raycast(shootFrom.position, direction, out hitInfo, 1))
            {
                switch (hitInfo.transform.tag)
                {
                    case "Enemy":
                        hitInfo.transform.GetComponent<EnemyHittable>().TakeDamage(firePower, shootFrom.transform.forward, hitInfo.transform);
                        break;
                    case "Hittable":
                        hitInfo.transform.GetComponent<Hittable>().TakeDamage(firePower);
                        break;
                }
            }
        }

        override public void StopFire()
        {
            isFiring = false;
            anim["chainsaw_spin"].speed = 4;
        }

        override public void Reload() { }
        override public bool CanReload() { return false; }
    }
}
