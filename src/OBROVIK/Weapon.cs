/*
 * Base weapon holding the ammo, reserve, fuel and settings shared by the concrete weapons, with
 * virtual hooks for firing, reloading and named actions. Ammo is split between the magazine (ammo)
 * and the reserve (totalAmmo). loadAmmo is the magazine capacity, which subclasses set.
 */
using UnityEngine;

namespace OBROVIK
{
    public class Weapon : MonoBehaviour
    {
        public enum WeaponType
        {
            SHOTGUN,
            CHAINSAW,
            CANISTER,
            FLASH_LIGHT,
            GOLDEN_BANDERILLA,
        }

        public bool isAvailable = true;
        public bool DEBUG;
        public int totalAmmo = 6;
        public int ammo = 6;
        public bool isContinuousFire;
        public Transform shootFrom;
        public float fuel;
        /// <summary>
        /// Zero unless a subclass sets it, in which case CanReload compares ammo against 0.
        /// </summary>
        protected int loadAmmo;
        protected AudioSource audioSource;
        public AudioClip showHideClip;
        protected PlayerMaster playerMaster;

		public int firePower;
        public WeaponType type;

        virtual public void Fire()
        {
            // No lower bound is enforced here; HasAmmo reports whether a round remains.
            ammo--;
        }          
        virtual public void StopFire() { }
        virtual public void Reload() { }
        virtual public void DryFire() { }
        /// <summary>
        /// Adds to the reserve with no cap.
        /// </summary>
        virtual public void TakeAmmo(int ammoAmount) { totalAmmo += ammoAmount; }

        virtual public void DoAction(string action)
        {

        }

        public bool HasAmmo()
        {
            return ammo > 0;
        }

        /// <summary>
        /// Example: with loadAmmo 6, ammo 6 gives false because the magazine is full. Ammo 3 with
        /// totalAmmo 0 gives false because the reserve is empty.
        /// </summary>
        virtual public bool CanReload()
        {
            bool retVal = true;
            if (totalAmmo <= 0)
            {
                retVal = false;
            }
            if (ammo == loadAmmo)
            {
                retVal = false;
            }
            return retVal;
        }
    }
}
