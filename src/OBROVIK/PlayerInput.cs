using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// Reads the weapon keys each frame and raises the weapon events for the current weapon.
	/// Nothing is read while the player is dead or the game is paused.
	/// </summary>
	public class PlayerInput : MonoBehaviour
	{
		private PlayerMaster	playerMaster;
		private PlayerWeapon	playerWeapon;

		void Start()
		{
			SetInitialReferences ();
		}

		void SetInitialReferences()
		{
			playerMaster = GetComponent <PlayerMaster>();
			playerWeapon = GetComponent <PlayerWeapon>();
		}

		/// <summary>
		/// A press fires or dry-fires; a continuous-fire weapon keeps firing every frame while the
		/// button is held and it has ammo.
		/// </summary>
		void Update()
		{
			if (playerMaster.isDead || Time.timeScale == 0)
				return;

			Weapon weapon = playerWeapon.currentWeapon;

			if (Input.GetKeyDown (KeyCode.Mouse0)) {
				if (weapon.HasAmmo ())
					playerMaster.CallEventFireWeapon (weapon);
				else
					playerMaster.CallEventDryFireWeapon (weapon);
			} else if (weapon.isContinuousFire && Input.GetKey (KeyCode.Mouse0) && weapon.HasAmmo ()) {
				playerMaster.CallEventFireWeapon (weapon);
			}

			if (Input.GetKeyUp (KeyCode.Mouse0))
				playerMaster.CallEventStopFireWeapon (weapon);

			if (Input.GetKeyDown (KeyCode.R)) {
				playerMaster.CallEventReloadWeapon (weapon);
				playerMaster.CallEventAddAmmo (weapon);	// the counters show the reloaded ammo
			}

			if (Input.GetKeyDown (KeyCode.Alpha1))
				playerMaster.CallEventChangeWeapon (GetComponentInChildren <Shotgun>());

			if (Input.GetKeyDown (KeyCode.Alpha2))
				playerMaster.CallEventChangeWeapon (GetComponentInChildren <Chainsaw>());

			if (Input.GetKeyDown (KeyCode.G)) {
				// Only a canister still carried under WeaponsContainer can be thrown.
				Canister canister = Util.FindChild (transform, "WeaponsContainer").GetComponentInChildren <Canister>();
				if (canister != null)
					playerMaster.CallEventPlayerThrowCanister (canister);
			}
		}
	}
}
