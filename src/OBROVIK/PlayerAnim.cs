using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// Drives the arms' animator from the weapon events and passes the arms' clip events back to
	/// the player as weapon events.
	/// </summary>
	public class PlayerAnim : MonoBehaviour
	{
		private PlayerMaster	playerMaster;
		private Animator		anim;

		void OnEnable()
		{
			SetInitialReferences ();
			playerMaster.EventHideWeapon 	+= HideWeapon;
			playerMaster.EventShowWeapon 	+= ShowWeapon;
			playerMaster.EventReloadWeapon 	+= ReloadWeapon;
			playerMaster.EventFireWeapon 	+= FireWeapon;
		}

		void OnDisable()
		{
			playerMaster.EventHideWeapon 	-= HideWeapon;
			playerMaster.EventShowWeapon 	-= ShowWeapon;
			playerMaster.EventReloadWeapon 	-= ReloadWeapon;
			playerMaster.EventFireWeapon 	-= FireWeapon;
		}

		void SetInitialReferences()
		{
			playerMaster = GetComponentInParent <PlayerMaster>();
			anim = GetComponent <Animator>();
		}

		void HideWeapon( Weapon weapon ) {
			anim.SetTrigger ("hide");
		}

		void ShowWeapon( Weapon weapon ) {
			anim.SetTrigger ("show");
		}

		void ReloadWeapon( Weapon weapon ) {
			anim.SetTrigger ("reload");
		}

		void FireWeapon( Weapon weapon ) {
			anim.SetTrigger ("fire");
		}

		/// <summary>
		/// PlayerWeapon mounts its own currentWeapon, so the mount events carry no weapon.
		/// </summary>
		public void OnAnimationEvent( string action )
		{
			switch (action) {
			case "mount_weapon":
				playerMaster.CallEventMountWeapon (null);
				break;
			case "remount_weapon":
				playerMaster.CallEventRemountWeapon (null);
				break;
			default:
				playerMaster.CallEventWeaponDoAction (action);
				break;
			}
		}
	}
}
