/*
 * Humanoid enemy whose body parts react differently to hits: head, torso and leg bones pass damage
 * on, arms must be worn down first, and losing enough health drops a held weapon and switches
 * animation layers. Start builds the ragdoll list and sets rootBone before base.Start, which needs
 * it. Die and ResetEnemy extend the base versions to throw the hat and later restore the hat,
 * weapon, limbs and layers.
 */
using UnityEngine;

namespace OBROVIK {
	public class M01 : Enemy
	{
		private bool hasLftArm = true;
		private int lftArmHealth = 3;

		private bool hasRgtArm = true;
		private int rgtArmHealth = 3;

		private Transform lftArmMesh;
		private Transform rgtArmMesh;
		private Transform headMesh;
		private Transform eyesMesh;
		private Transform hatMesh;
		private Transform weaponMesh;

		private Transform headMount;
		private Transform weaponMount;

		public bool hasWeapon;

		public override void Start()
		{
			headMesh = this.transform.Find("m01_head_mesh");
			lftArmMesh = this.transform.Find("m01_lft_arm_mesh");
			rgtArmMesh = this.transform.Find("m01_rgt_arm_mesh");
			eyesMesh = Util.FindChild(this.transform, "m01_eyes_mesh");

			hatMesh = Util.FindChild(this.transform, "m01_asset_mesh");
			weaponMesh = Util.FindChild(this.transform, "m01_weapon_mesh");

			rootBone = Util.FindChild(this.transform, "m01_root");

			headMount = Util.FindChild(rootBone, "head_mount");
			weaponMount = Util.FindChild(rootBone, "weapon_mount");
			
			ragDoll = rootBone.GetComponentsInChildren<Rigidbody>();

			//Remove the hat and weapon rigidbodies from the ragdoll
			System.Collections.Generic.List<Rigidbody> ragDollList = new System.Collections.Generic.List<Rigidbody>();

			// The hat and weapon bodies stay out of the ragdoll, so Die does not push them; Die
			// throws the hat itself and TakeDamage releases the weapon.
			for(int i = 0; i < ragDoll.Length; i++)
			{
				string name = ragDoll[i].transform.name;
				
				if(name == hatMesh.name)
					continue;

				if(weaponMesh != null && name == weaponMesh.name)
					continue;

				ragDollList.Add(ragDoll[i]);
			}

			ragDoll = ragDollList.ToArray();

			base.Start();
		}
		
		public override void Update(){
			base.Update();
		}
		
		public override void OnAnimationEvent(string action){
			base.OnAnimationEvent(action);
		}
		
		public override void TakeDamage(int damagePower, Vector3 hitPosition, Transform where)
		{
			if(isDead)
				return;
			
			int power = damagePower;
			bool hit = false;
			// Only the listed bone names count; a hit on any other part does nothing.
			switch(where.name)
			{
			case "m01_head":
				// The head multiplies damage by 100, so power 1 takes full health from 100 to 0.
				power *= 100;
				
				headMesh.gameObject.SetActive(false);
				hit = true;
				break;
			case "m01_root":
			case "m01_spine02":
			case "m01_lft_hip":
			case "m01_lft_knee":
			case "m01_rgt_hip":
			case "m01_rgt_knee":
				hit = true;
				break;
			case "m01_lft_shoulder":
			case "m01_lft_elbow":
				// Each arm absorbs 3 points, and only the hit that severs it reaches the body:
				// with three hits of 1, only the third costs health.
				lftArmHealth -= power;
				
				if(lftArmHealth <= 0 && hasLftArm)
				{
					lftArmMesh.gameObject.SetActive(false);
					hasLftArm = false;
					hit = true;
				}
				break;
			case "m01_rgt_shoulder":
			case "m01_rgt_elbow":
				rgtArmHealth -= power;
				
				if(rgtArmHealth <= 0 && hasRgtArm)
				{
					rgtArmMesh.gameObject.SetActive(false);
					hasRgtArm = false;
					hit = true;
				}
				break;
			}
			
			if(!hit)
				return;

			base.TakeDamage(power, hitPosition, where);

			// This check runs after base.TakeDamage, so it also applies on the killing hit, and
			// the weapon is released only once.
			if(health <= 80 && hasWeapon) {

				hasWeapon = false;

				if(weaponMesh == null)
					return;

				weaponMesh.GetComponent<MeshCollider>().enabled = true;

				Rigidbody wr = weaponMesh.GetComponent<Rigidbody>();
				
				wr.isKinematic = false;
				wr.AddForce(weaponMesh.up * 100f, ForceMode.Force);

				// Moves all animator weight from layer 0 to layer 1, and the agent may now close
				// to 1.6 units.
				anim.SetLayerWeight(0, 0);
				anim.SetLayerWeight(1, 1);

				navAgent.stoppingDistance = 1.6f;
			}
		}
		
		public override void Die()
		{
			base.Die();
			
			//Ragdoll collider
			hatMesh.GetComponent<MeshCollider>().enabled = true;
			Rigidbody hr = hatMesh.GetComponent<Rigidbody>();
			hr.isKinematic = false;
			hr.AddForce(hatMesh.up * 290, ForceMode.Force);
			hr.AddTorque(hatMesh.forward * 3000, ForceMode.Force);
			
			//Deactivate the eye mesh
			eyesMesh.gameObject.SetActive(false);
			
			//Call the enemy manager after 2 seconds
			Invoke("CallListener", 2);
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

			//Reset the ragdoll colliders
			hatMesh.SetParent(headMount);
			hatMesh.position = headMount.position;
			hatMesh.rotation = headMount.rotation;
			hatMesh.GetComponent<MeshCollider>().enabled = false;
			hatMesh.GetComponent<Rigidbody>().isKinematic = true;

			if(weaponMesh != null)
			{
				//Reset the weapon position
				weaponMesh.SetParent(weaponMount);
				weaponMesh.position = weaponMount.position;
				weaponMesh.rotation = weaponMount.rotation;
				weaponMesh.GetComponent<MeshCollider>().enabled = false;
				weaponMesh.GetComponent<Rigidbody>().isKinematic = true;

				hasWeapon = true;
			}

			// Back to the starting stopping distance of 3 with full weight on layer 0.
			navAgent.stoppingDistance = 3;
			anim.SetLayerWeight(0, 1);
			anim.SetLayerWeight(1, 0);
		}
	}
}
