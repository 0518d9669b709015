/*
 * An enemy whose arms can be shot off and which loses its weapon when badly hurt. Start gathers
 * its meshes and mounts, builds a kinematic ragdoll without the weapon and registers itself with
 * each bone's EnemyHittable. With isSecondaryAttack set and a secondaryWeapon assigned, it also
 * switches to the alternate attack and run animations and puts that weapon in the left hand.
 * TakeDamage passes on only hits on listed bones, and the first hit that brings health to 80 or
 * below drops the weapon and moves the animator to layer 1. ResetEnemy restores the arms, head,
 * weapon and layer 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBROVIK
{
    public class M03 : Enemy
	{
		Transform lftArmMesh;
		Transform rgtArmMesh;
		Transform headMesh;
		Transform eyesMesh;
		Transform weaponMesh;
		Transform weaponMount;
        Transform leftHandMount;
        public Transform secondaryWeapon;
        public bool isSecondaryAttack;
        
		private bool hasWeapon = true;
		private bool hasLftArm = true;
		private int lftArmHealth = 3;
		private bool hasRgtArm = true;
		private int rgtArmHealth = 3;

        public override void Start()
        {
            headMesh = transform.Find("m03_head_mesh");
            lftArmMesh = transform.Find("m03_lft_arm_mesh");
            rgtArmMesh = transform.Find("m03_rgt_arm_mesh");
            eyesMesh = Util.FindChild(transform, "m03_eyes_mesh");
            weaponMesh = Util.FindChild(transform, "m03_weapon_mesh");
            rootBone = Util.FindChild(transform, "m03_root");
            weaponMount = Util.FindChild(rootBone, "weapon_mount");
            leftHandMount = Util.FindChild(rootBone, "m03_lft_hand_mount");

            // The weapon is left out of ragDoll; each remaining body starts kinematic and reports
            // its hits to this enemy.
            ragDoll = rootBone.GetComponentsInChildren<Rigidbody>();
            List<Rigidbody> ragDollList = new List<Rigidbody>();
            for (int i = 0; i < ragDoll.Length; i++)
            {
                string name = ragDoll[i].transform.name;
                if (name != weaponMesh.name) ragDollList.Add(ragDoll[i]);
            }
            ragDoll = ragDollList.ToArray();

            foreach (Rigidbody hRigidbody in ragDoll)
            {
                hRigidbody.isKinematic = true;
                hRigidbody.transform.GetComponent<EnemyHittable>().SetListener(this);
            }

            if (isSecondaryAttack && secondaryWeapon != null)
            {
                attackToHash = Animator.StringToHash("Attack2");
                runToHash = Animator.StringToHash("Run2");
                SwapWeapon(secondaryWeapon, "l");
            }

            base.Start();
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Hides the primary weapon mesh and re-parents the given one. For "r" the weapon keeps its
        /// world pose; any other value snaps it to the left-hand mount and turns it 90 degrees
        /// about its local x axis.
        /// </summary>
        private void SwapWeapon(Transform weapon, string mount)
        {
            if (weaponMesh != null) weaponMesh.gameObject.SetActive(false);

            if (mount == "r")
            {
                weapon.parent = weaponMount;
            }
            else
            {
                weapon.parent = leftHandMount;
                weapon.position = leftHandMount.position;
                weapon.rotation = leftHandMount.rotation;
                weapon.Rotate(90f, 0f, 0f);
            }
        }

        public override void OnAnimationEvent(string action)
        {
            base.OnAnimationEvent(action);
        }

		public override void TakeDamage (int damagePower, Vector3 hitPosition, Transform where)
		{
            if (isDead) return;

            int fixedDamagePower = damagePower;
			bool isExposed = false;
			
			switch(where.name)
			{
                case "m03_head":
                    // Head hits are worth 100 times the power, e.g. 1 becomes 100, and they hide
                    // the head mesh.
                    fixedDamagePower *= 100;
                    headMesh.gameObject.SetActive(false);
                    isExposed = true;
                    break;
                case "m03_root":
                    isExposed = true;
                    break;
                case "m03_spine02":
                    isExposed = true;
                    break;
                case "m03_lft_shoulder":
                case "m03_lft_elbow":
                    // Each arm has its own health of 3, and its hits reach the base only on the
                    // one that severs it: a power-2 hit leaves 1 and is dropped, and the next
                    // leaves -1, hides the arm and deals 2.
                    lftArmHealth -= fixedDamagePower; 
                    if (lftArmHealth <= 0 && hasLftArm)
                    {
                        lftArmMesh.gameObject.SetActive(false);
                        hasLftArm = false;
                        isExposed = true;
                    }
                    break;
                case "m03_lft_hip":
                    isExposed = true;
                    break;
                case "m03_lft_knee":
                    isExposed = true;
                    break;
                case "m03_rgt_hip":
                    isExposed = true;
                    break;
                case "m03_rgt_knee":
                    isExposed = true;
                    break;
                case "m03_rgt_shoulder":
                case "m03_rgt_elbow":
                    rgtArmHealth -= fixedDamagePower; 
                    if (rgtArmHealth <= 0 && hasRgtArm)
                    {
                        rgtArmMesh.gameObject.SetActive(false);
                        hasRgtArm = false;
                        isExposed = true;
                    }
                    break;
            }
			
            if (!isExposed) return;
			
            base.TakeDamage(fixedDamagePower, hitPosition, where);
			
            // Checked after the base applies the damage. hasWeapon limits the drop to one per
            // life, until ResetEnemy sets the flag again.
            if (health <= 80 && hasWeapon)
            {
                hasWeapon = false;

                if (isSecondaryAttack && secondaryWeapon != null)
                {
                    Destroy(secondaryWeapon.gameObject);
                }
                else
                {
                    // Without a weapon mesh the method ends here with hasWeapon already false, so
                    // the layers and the stopping distance stay unchanged.
                    if (weaponMesh == null) return;

                    weaponMesh.GetComponent<MeshCollider>().enabled = true;
                    Rigidbody hWeapon = weaponMesh.GetComponent<Rigidbody>();
                    hWeapon.isKinematic = false;
                    hWeapon.AddForce(weaponMesh.up * 100f);
                }

                // The unarmed state plays on animator layer 1 and lets the enemy come closer, to
                // 1.6 instead of 3.
                anim.SetLayerWeight(0, 0f);
                anim.SetLayerWeight(1, 1f);

                navAgent.stoppingDistance = 1.6f;
            }
		}
			
		public override void Die()
		{
            base.Die();

			eyesMesh.gameObject.SetActive(false);
		}

        public override void ResetEnemy(Transform toPos = null)
        {
            base.ResetEnemy(toPos);

            headMesh.gameObject.SetActive(true);
            eyesMesh.gameObject.SetActive(true);
            lftArmMesh.gameObject.SetActive(true);
            lftArmHealth = 3;
            hasLftArm = true;
            rgtArmMesh.gameObject.SetActive(true);
            rgtArmHealth = 3;
            hasRgtArm = true;

            // The primary weapon returns to its mount, kinematic and without a collider, and the
            // flag allows the next drop.
            weaponMesh.SetParent(weaponMount);
            weaponMesh.position = weaponMount.position;
            weaponMesh.rotation = weaponMount.rotation;
            weaponMesh.GetComponent<MeshCollider>().enabled = false;
            weaponMesh.GetComponent<Rigidbody>().isKinematic = true;
            hasWeapon = true;

            navAgent.stoppingDistance = 3f;

            anim.SetLayerWeight(0, 1f);
            anim.SetLayerWeight(1, 0f);
        }
    }
    
} // namespace OBROVIK
