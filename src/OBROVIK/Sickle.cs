/*
 * Thrown sickle that leaves its mount and flies backward along its local forward axis. It hurts
 * the player only on contact while thrown. It returns to the mount after half a second or on its
 * first trigger contact, whichever comes first.
 */
using UnityEngine;

namespace OBROVIK
{
    public class Sickle : MonoBehaviour
    {
        public float throwForce = 500;
        public int damagePower = 20;

        Rigidbody rb;
        Collider weaponCollider;
        bool isThrown;
        Transform mount;

        void Start()
        {
            rb = GetComponent<Rigidbody>();
            weaponCollider = GetComponent<Collider>();
            // Kept off while mounted, so trigger contacts only occur during a throw.
            weaponCollider.enabled = false;
            mount = transform.parent;
        }

        public void Throw()
        {
            transform.parent = null;
            isThrown = true;
            weaponCollider.enabled = true;
            // Moves one unit along local -z, the same way the force pushes it.
            transform.Translate(0, 0, -1);
            rb.isKinematic = false;
            rb.AddForce(-(transform.forward * throwForce), ForceMode.Force);
            Invoke("ResetWeapon", 0.5f);
        }

        public void ResetWeapon()
        {
            transform.parent = mount;
            rb.isKinematic = true;
            isThrown = false;
            weaponCollider.enabled = false;
            transform.position = mount.position;
            transform.rotation = mount.rotation;
            // Cancels the pending timed reset when an early trigger contact resets the sickle
            // first.
            CancelInvoke();
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.tag == "Player" && isThrown)
            {
                col.transform.GetComponent<PlayerMaster>().CallEventPlayerHealthDeduction(damagePower);
            }
            // Any trigger contact, player or not, ends the throw.
            ResetWeapon();
        }
    }
}
