/*
 * An enemy that alternates between a melee attack and a ranged throw of its sickle. Start collects
 * its mesh, bone and weapon transforms and builds the ragdoll without the hat, then hands over to
 * Enemy.Start. Each finished attack animation flips the mode: in melee the base AI chases and
 * strikes, while in ranged mode Update runs it back towards its spawn point until it is farther
 * than launchDistance from the player, then stops it, faces it away and plays the throw. Damage
 * counts only on listed bones, and the hat is knocked off by physics on death and restored by
 * ResetEnemy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBROVIK
{
    public class M02 : Enemy
    {
        Transform lftArmMesh;
        Transform headMesh;
        Transform eyesMesh;
        Transform hatMesh;
        Transform headMount;
        Transform weaponMount;
        Sickle weapon;
        /// <summary>
        /// World position captured in Start; ranged mode runs back towards it.
        /// </summary>
        Vector3 spawnOrigin;

        private bool hasLftArm = true;
        private int lftArmHealth = 3;
        private bool isCloseAttack = true;
        /// <summary>
        /// The ranged throw starts only while the player is farther than this; closer, the enemy
        /// keeps running back.
        /// </summary>
        public float launchDistance = 8f;

        private int runbackToHash = Animator.StringToHash("Runback");
        private int attackbackToHash = Animator.StringToHash("Attackback");

        public override void Start()
        {
            headMesh = transform.Find("m02_head_mesh");
            lftArmMesh = transform.Find("m02_lft_arm_mesh");
            eyesMesh = Util.FindChild(transform, "m02_eyes_mesh");
            hatMesh = Util.FindChild(transform, "m02_asset_mesh");
            rootBone = Util.FindChild(transform, "m02_root");
            headMount = Util.FindChild(rootBone, "head_mount");
            weaponMount = Util.FindChild(rootBone, "weapon_mount");
            weapon = Util.FindChild(weaponMount, "m02_weapon_mesh").GetComponent<Sickle>();
            
            ragDoll = rootBone.GetComponentsInChildren<Rigidbody>();
            List<Rigidbody> ragDollList = new List<Rigidbody>();
            for (int i = 0; i < ragDoll.Length; i++)
            {
                string name = ragDoll[i].transform.name;
                // The hat is left out of ragDoll; Die and ResetEnemy drive its collider and
                // Rigidbody themselves.
                if (name != hatMesh.name) ragDollList.Add(ragDoll[i]);
            }
            ragDoll = ragDollList.ToArray();

            maxHitPower = 1000;

            spawnOrigin = transform.position;

            base.Start();
        }

        public override void Update()
        {
            // In close mode the base AI chases and attacks, and lets go of a dead player. In ranged
            // mode, while it still holds the player, this method handles the retreat and the throw.
            if (isCloseAttack) base.Update();
            else if (playerMaster != null)
            {
                if (Vector3.Distance(transform.position, playerMaster.transform.position) > launchDistance)
                {
                    navAgent.isStopped = true;

                    // The throw is started once per approach; isAttacking stays true until the
                    // attack_done event clears it.
                    if (!isAttacking)
                    {
                        ResetBools();
                        isAttacking = true;
                        anim.SetTrigger(attackbackToHash);
                        transform.LookAt(playerMaster.transform.position);
                    }
                    // The negated offset to the player makes LookRotation face directly away from
                    // the player. The Slerp factor Time.deltaTime * 1000 is clamped to 1 for any
                    // frame of at least 1 ms, e.g. 0.016 * 1000 = 16, so the rotation snaps at
                    // once.
                    Vector3 hDirection = -(playerMaster.transform.position - transform.position);
                    Quaternion hToDirection = Quaternion.LookRotation(hDirection);
                    transform.rotation = Quaternion.Slerp(transform.rotation, hToDirection, Time.deltaTime * 1000);
                }
                else
                {
                    // A retreat starts only outside hit and attack animations; the isRunning check
                    // makes the 180 degree turn and the animator flag happen once per retreat,
                    // while the destination is refreshed every frame.
                    if (!isHitting && !isAttacking)
                    {
                        if (!isRunning)
                        {
                            navAgent.isStopped = false;
                            ResetBools();
                            isRunning = true;
                            anim.SetBool(runbackToHash, isRunning);
                            transform.Rotate(new Vector3(0f, 180f, 0f));
                        }
                        navAgent.SetDestination(spawnOrigin);
                    }
                }
            }
        }

        public override void OnAnimationEvent(string action)
        {
            switch (action)
            {
                case "hit_done":
                    isHitting = false;
                    break;
                case "do_attack":
                    if (isCloseAttack)
                    {
                        audioSource.PlayOneShot(attackAudioClip);
                        if (playerMaster != null)
                            playerMaster.CallEventPlayerHealthDeduction(attackPower);
                    }
                    else
                    {
                        // In ranged mode the strike frame releases the sickle instead of dealing
                        // damage directly.
                        weapon.Throw();
                    }
                    break;
                case "attack_done":
                    isAttacking = false;
                    // Every completed attack flips the mode. From melee to ranged, the enemy heads
                    // back to spawnOrigin; from ranged to melee, it turns 180 degrees back and
                    // heads for the player again.
                    isCloseAttack = !isCloseAttack;
                    if (isCloseAttack)
                    {
                        transform.Rotate(new Vector3(0f, -180f, 0f));
                        navAgent.SetDestination(playerMaster.transform.position);
                    }
                    else
                    {
                        navAgent.SetDestination(spawnOrigin);
                    }
                    break;
            }
        }

        public override void TakeDamage(int damagePower, Vector3 hitPosition, Transform where)
        {
            if (isDead) return;

            int fixedDamagePower = damagePower;
            bool isExposed = false;
            // Bones missing from this switch leave isExposed false, so hits on them do nothing.
            switch (where.name)
            {
                case "m02_head":
                    // Head hits are multiplied by 100, e.g. a power of 2 reaches the base as 200,
                    // and the head mesh is hidden.
                    fixedDamagePower *= 100;
                    headMesh.gameObject.SetActive(false);
                    isExposed = true;
                    break;
                case "m02_root":
                    isExposed = true;
                    break;
                case "m02_spine02":
                    isExposed = true;
                    break;
                case "m02_lft_shoulder":
                case "m02_lft_elbow":
                    // Arm hits subtract from lftArmHealth and pass to the base only on the hit
                    // that severs the arm: from 3, a power-2 hit leaves 1 and is ignored, and the
                    // next leaves -1, hides the arm and deals 2. Later arm hits are ignored.
                    lftArmHealth -= fixedDamagePower; 
                    if (lftArmHealth <= 0 && hasLftArm)
                    {
                        lftArmMesh.gameObject.SetActive(false);
                        hasLftArm = false;
                        isExposed = true;
                    }
                    break;
                case "m02_lft_hip":
                    isExposed = true;
                    break;
                case "m02_lft_knee":
                    isExposed = true;
                    break;
                case "m02_rgt_hip":
                    isExposed = true;
                    break;
                case "m02_rgt_knee":
                    isExposed = true;
                    break;
                case "m02_rgt_shoulder":
                    isExposed = true;
                    break;
                case "m02_rgt_elbow":
                    isExposed = true;
                    break;
            }
        
            if (!isExposed) return;

            base.TakeDamage(fixedDamagePower, hitPosition, where);
        }

        public override void Die()
        {
            base.Die();

            // The hat is made solid and dynamic, then pushed up and spun so it flies off the body.
            hatMesh.GetComponent<MeshCollider>().enabled = true;
            Rigidbody hHat = hatMesh.GetComponent<Rigidbody>();
            hHat.isKinematic = false;
            hHat.AddForce(hatMesh.up * 290f);
            hHat.AddTorque(hatMesh.forward * 3000f);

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

            // The hat is re-parented to the head mount, aligned with it, and made kinematic
            // without a collider so it stays fixed until the next death.
            hatMesh.SetParent(headMount);
            hatMesh.position = headMount.position;
            hatMesh.rotation = headMount.rotation;
            hatMesh.GetComponent<MeshCollider>().enabled = false;
            hatMesh.GetComponent<Rigidbody>().isKinematic = true;

            weapon.ResetWeapon();
            navAgent.stoppingDistance = 3f;
            isCloseAttack = true;

            anim.SetLayerWeight(0, 1f);
        }
    } 

} // namespace OBROVIK
