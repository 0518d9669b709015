/*
 * Manages the player's equipped weapon through PlayerMaster events and mirrors its ammo on two
 * UICounters. Start disables every Weapon under WeaponsContainer, sets up both counters from
 * currentWeapon and then mounts it. Changing weapon takes two steps: ChangeWeapon records the
 * previous and the new weapon and requests the hide animation, and the mount event then stows the
 * previous weapon and attaches the current one to the mount for its type. Throwing a canister
 * parks the gun in holdWeapon, and RemountWeapon puts it back. A chainsaw shows its rounded fuel
 * and hides the total-ammo counter.
 */
using UnityEngine;
using OBROVIK;

namespace OBROVIK
{
	public class PlayerWeapon : MonoBehaviour
	{
		private PlayerMaster	playerMaster;
		public Weapon			currentWeapon;
		private Weapon 			previousWeapon;
		private Weapon 			holdWeapon;

		private Transform		weaponsContainer;
		private Transform 		shotgunMount;
		private Transform 		chainsawMount;
		private bool 			isContinuousFire;

		[Header( "UI" )]
		public UICounter totalAmmoCounter;
		public UICounter currentAmmoCounter;

		void Start()
		{
			weaponsContainer = Util.FindChild( transform, "WeaponsContainer");
			shotgunMount = Util.FindChild( transform, "shotgun_mount");
			chainsawMount = Util.FindChild( transform, "chainsaw_mount");

			// disable all weapons
			Weapon[] allWeapons = Util.FindChild( transform, "WeaponsContainer" ).GetComponentsInChildren <Weapon>();
			foreach (Weapon weapon in allWeapons) {
				weapon.enabled = false;
			}

			// init
			UICounterProperties defaults = new UICounterProperties ();
			defaults.backwards = true;

			// Both counters are set up before MountWeapon, so its SetUI(true) writes to counters
			// that are already initialised.
			defaults.value = currentWeapon.ammo.ToString();
			currentAmmoCounter.Setup (defaults);

			defaults = new UICounterProperties ();
			defaults.backwards = true;
			defaults.value = currentWeapon.totalAmmo.ToString();
			totalAmmoCounter.Setup( defaults );

			MountWeapon ( currentWeapon );
		}

		void Update() {
			// isContinuousFire is true only while a chainsaw is mounted, and then the fuel display
			// refreshes every frame.
			if (isContinuousFire) {
				print ("asd");
				SetUI ();		// chainsaw firing...shoot
			}

		}

		void OnEnable()
		{
			SetInitialReferences ();

			// setup event listeners
			playerMaster.EventMountWeapon 			+= MountWeapon;
			playerMaster.EventRemountWeapon 		+= RemountWeapon;
			playerMaster.EventChangeWeapon 			+= ChangeWeapon;
			playerMaster.EventFireWeapon 			+= FireWeapon;
			playerMaster.EventDryFireWeapon 		+= DryFireWeapon;
			playerMaster.EventStopFireWeapon 		+= StopFireWeapon;
			playerMaster.EventReloadWeapon 			+= ReloadWeapon;
			playerMaster.EventPickupAmmo 			+= TakeAmmo;
			playerMaster.EventAddAmmo 				+= AddAmmo;
			playerMaster.EventPlayerThrowCanister 	+= ThrowCanister;

			playerMaster.EventWeaponDoAction 		+= DoWeaponAction;
		}

		void OnDisable()
		{
			// remove event listeners
			playerMaster.EventMountWeapon 			-= MountWeapon;
			playerMaster.EventRemountWeapon 		-= RemountWeapon;
			playerMaster.EventChangeWeapon 			-= ChangeWeapon;
			playerMaster.EventFireWeapon 			-= FireWeapon;
			playerMaster.EventDryFireWeapon 		-= DryFireWeapon;
			playerMaster.EventStopFireWeapon 		-= StopFireWeapon;
			playerMaster.EventReloadWeapon 			-= ReloadWeapon;
			playerMaster.EventAddAmmo 				-= AddAmmo;
			playerMaster.EventPickupAmmo 			-= TakeAmmo;
			playerMaster.EventPlayerThrowCanister 	-= ThrowCanister;

			playerMaster.EventWeaponDoAction		-= DoWeaponAction;
		}

		void SetInitialReferences()
		{
			if( playerMaster == null )
				playerMaster 	= GetComponent <PlayerMaster> ();
		}

		void ChangeWeapon( Weapon weapon ) {
			// stop
			if (weapon.type == currentWeapon.type)
				return;

			// The weapons are not moved here. Stowing and mounting wait for the hide animation to
			// lead to EventMountWeapon.
			playerMaster.CallEventHideWeapon (null);	// do animation

			previousWeapon = currentWeapon;
			currentWeapon = weapon;
		}

		void FireWeapon( Weapon weapon ) {
			// The weapon argument is ignored, and only currentWeapon fires. Only the current-ammo
			// counter is updated, and the total is left as it is.
			currentWeapon.Fire ();

			if (currentWeapon.type == Weapon.WeaponType.CHAINSAW) {	// chainsaw update
				currentAmmoCounter.SetValue (Mathf.Round (currentWeapon.fuel).ToString(), false);
			} else {
				currentAmmoCounter.SetValue (currentWeapon.ammo.ToString(), false);
			}
		}

		void DryFireWeapon( Weapon weapon ) {
			currentWeapon.DryFire ();
		}

		void StopFireWeapon( Weapon weapon ) {
			// After stopping, both counters are refreshed, with the default now value of false.
			currentWeapon.StopFire ();
			SetUI ();
		}

		void ReloadWeapon( Weapon weapon ) {
			currentWeapon.Reload ();
		}

		void AddAmmo( Weapon weapon ) {
			// This only refreshes the counters with now set to true. It changes no ammo itself.
			SetUI (true);
		}

		void DoWeaponAction( string action ) {
			currentWeapon.DoAction( action );
		}

		void TakeAmmo( Item item ) {
			// The item's itemPower goes to the current weapon, whatever its type.
			currentWeapon.TakeAmmo (item.itemPower);
			SetUI (true);
		}

		void ThrowCanister( Canister canister ) {
			holdWeapon = currentWeapon;
			// Clearing previousWeapon means the next MountWeapon stows nothing, while holdWeapon
			// keeps the gun for RemountWeapon.
			previousWeapon = null;
			currentWeapon = canister;
			playerMaster.CallEventHideWeapon (null); // let anim system call Remount
		}

		void RemountWeapon( Weapon weapon ) {
			// The argument is ignored, and the gun saved by ThrowCanister comes back. The canister
			// is not stowed here.
			currentWeapon = holdWeapon;
			
			// find mount
			Transform mount;
			switch (currentWeapon.type) {
			case Weapon.WeaponType.SHOTGUN:
				mount = shotgunMount;
				isContinuousFire = false;
				break;
			case Weapon.WeaponType.CHAINSAW:
				mount = chainsawMount;
				isContinuousFire = true;
				break;
			default:
				mount = shotgunMount;
				break;
			}

			currentWeapon.enabled = true;
			currentWeapon.transform.parent = mount;
			currentWeapon.transform.rotation = mount.rotation;
			currentWeapon.transform.position = mount.position;
			playerMaster.CallEventShowWeapon (currentWeapon);
			SetUI ();
		}

		/// <summary>
		/// Sets isContinuousFire from the weapon type. The canister and default cases leave the
		/// earlier value unchanged.
		/// </summary>
		void MountWeapon( Weapon weapon ) {
			// stow previous if reqd
			if (previousWeapon != null) {
				// The previous weapon goes back into the container, snapped to the container's
				// pose and disabled.
				previousWeapon.transform.parent = weaponsContainer;
				previousWeapon.transform.rotation = weaponsContainer.rotation;
				previousWeapon.transform.position = weaponsContainer.position;
				previousWeapon.enabled = false;
			}

			// find mount
			Transform mount;
			// The mount is chosen from currentWeapon, not from the argument. A canister uses the
			// chainsaw mount.
			switch (currentWeapon.type) {
			case Weapon.WeaponType.SHOTGUN:
				mount = shotgunMount;
				isContinuousFire = false;
				break;
			case Weapon.WeaponType.CHAINSAW:
				mount = chainsawMount;
				isContinuousFire = true;
				break;
			case Weapon.WeaponType.CANISTER:
				mount = chainsawMount;
				break;
			default:
				mount = shotgunMount;
				break;
			}

			currentWeapon.enabled = true;
			currentWeapon.transform.parent = mount;
			currentWeapon.transform.rotation = mount.rotation;
			currentWeapon.transform.position = mount.position;
			playerMaster.CallEventShowWeapon (currentWeapon);
			// Passes now as true to the counters.
			SetUI (true);
		}

		void SetUI( bool now = false ) {
			if (currentWeapon.type == Weapon.WeaponType.CHAINSAW) {
				totalAmmoCounter.DisableCounter ();
				// Fuel is rounded with Mathf.Round, so 42.7 shows as "43".
				currentAmmoCounter.SetValue (Mathf.Round (currentWeapon.fuel).ToString(), now);
			} else {
				totalAmmoCounter.SetValue (currentWeapon.totalAmmo.ToString(), now);
				currentAmmoCounter.SetValue (currentWeapon.ammo.ToString(), now);
				// The counters are filled before the total counter is turned back on.
				totalAmmoCounter.EnableCounter ();
			}
		}
	}
}
