/*
 * Connects the player's components without direct references. Components such as PlayerHealth,
 * PlayerAnim, PlayerMessage and PlayerShakeHead attach handlers to these events in OnEnable and
 * detach them in OnDisable. Input, pickups and arm animation clips raise the events through the
 * CallEvent methods. Raising an event runs its handlers at once, in the order they subscribed. The
 * shared state is the isDead flag, plus helpers that move the player, find the throw point and
 * take a swarm attack.
 */
using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// Event hub for the player. Components subscribe to the events, and the CallEvent methods
	/// raise them.
	/// </summary>
	public class PlayerMaster : MonoBehaviour
	{
		public delegate void PlayerEventHandler();
		public delegate void PlayerIntEventHandler(int value);
		public delegate void PlayerStringEventHandler(string value);
		public delegate void PlayerItemEventHandler(Item item);
		public delegate void PlayerWeaponEventHandler(Weapon weapon);
		public delegate void PlayerCanisterEventHandler(Canister canister);
		/// <summary>
		/// Carries the shake amplitude and duration that PlayerShakeHead passes on to
		/// CameraShake.StartShake.
		/// </summary>
		public delegate void PlayerShakeHeadEventHandler(float amplitude, float duration);

		/// <summary>
		/// Set true by PlayerHealth when health reaches 0. While it is true, PlayerHealth ignores
		/// any further damage and PlayerInput stops reading keys.
		/// </summary>
		public bool isDead;

		#region Events

		public event PlayerEventHandler EventPlayerPause;
		public event PlayerItemEventHandler EventPickUpItem;
		public event PlayerIntEventHandler EventPlayerPissDeduction;
		public event PlayerIntEventHandler EventPlayerPissIncrease;
		public event PlayerIntEventHandler EventPlayerPissUpdate;
		public event PlayerIntEventHandler EventPlayerSetScore;
		public event PlayerIntEventHandler EventPlayerHealthDeduction;
		public event PlayerStringEventHandler EventShowMessageUI;
		public event PlayerShakeHeadEventHandler EventPlayerShakeHead;

		/// <summary>
		/// PlayerAnim raises the mount and remount events with a null weapon, so their handlers
		/// must not read the argument.
		/// </summary>
		public event PlayerWeaponEventHandler EventMountWeapon;
		public event PlayerWeaponEventHandler EventRemountWeapon;
		public event PlayerWeaponEventHandler EventChangeWeapon;
		public event PlayerWeaponEventHandler EventHideWeapon;
		public event PlayerWeaponEventHandler EventShowWeapon;
		public event PlayerWeaponEventHandler EventFireWeapon;
		public event PlayerWeaponEventHandler EventDryFireWeapon;
		public event PlayerWeaponEventHandler EventStopFireWeapon;
		public event PlayerWeaponEventHandler EventReloadWeapon;
		/// <summary>
		/// Raised after an ammo change: by PlayerInput right after a reload, and by Item after it
		/// adds fuel to the chainsaw.
		/// </summary>
		public event PlayerWeaponEventHandler EventAddAmmo;
		public event PlayerItemEventHandler EventPickupAmmo;
		public event PlayerCanisterEventHandler EventPlayerThrowCanister;
		/// <summary>
		/// Carries every animation event name from the arms' clips except the two mount events.
		/// </summary>
		public event PlayerStringEventHandler EventWeaponDoAction;

		public void CallEventPlayerPause()
		{
			// The null check skips the call when nothing has subscribed, for example before any
			// subscriber's OnEnable has run.
			if (EventPlayerPause != null) EventPlayerPause();
		}

		public void CallEventPickUpItem(Item item)
		{
			if (EventPickUpItem != null) EventPickUpItem(item);
		}

		public void CallEventPlayerPissIncrease(int pissChange)
		{
			if (EventPlayerPissIncrease != null) EventPlayerPissIncrease(pissChange);
		}

		public void CallEventPlayerPissUpdate(int playerPiss)
		{
			if (EventPlayerPissUpdate != null) EventPlayerPissUpdate(playerPiss);
		}

		public void CallEventPlayerSetScore(int score)
		{
			if (EventPlayerSetScore != null) EventPlayerSetScore(score);
		}

		public void CallEventPlayerHealthDeduction(int healthChange)
		{
			if (EventPlayerHealthDeduction != null) EventPlayerHealthDeduction(healthChange);
		}

		public void CallEventShowMessageUI(string message)
		{
			if (EventShowMessageUI != null) EventShowMessageUI(message);
		}

		public void CallEventPlayerShakeHead(float amplitude, float duration)
		{
			if (EventPlayerShakeHead != null) EventPlayerShakeHead(amplitude, duration);
		}

		public void CallEventMountWeapon(Weapon weapon)
		{
			if (EventMountWeapon != null) EventMountWeapon(weapon);
		}

		public void CallEventRemountWeapon(Weapon weapon)
		{
			if (EventRemountWeapon != null) EventRemountWeapon(weapon);
		}

		public void CallEventChangeWeapon(Weapon weapon)
		{
			if (EventChangeWeapon != null) EventChangeWeapon(weapon);
		}

		public void CallEventHideWeapon(Weapon weapon)
		{
			if (EventHideWeapon != null) EventHideWeapon(weapon);
		}

		public void CallEventShowWeapon(Weapon weapon)
		{
			if (EventShowWeapon != null) EventShowWeapon(weapon);
		}

		public void CallEventFireWeapon(Weapon weapon)
		{
			if (EventFireWeapon != null) EventFireWeapon(weapon);
		}

		public void CallEventDryFireWeapon(Weapon weapon)
		{
			if (EventDryFireWeapon != null) EventDryFireWeapon(weapon);
		}

		public void CallEventStopFireWeapon(Weapon weapon)
		{
			if (EventStopFireWeapon != null) EventStopFireWeapon(weapon);
		}

		public void CallEventReloadWeapon(Weapon weapon)
		{
			if (EventReloadWeapon != null) EventReloadWeapon(weapon);
		}

		public void CallEventAddAmmo(Weapon weapon)
		{
			if (EventAddAmmo != null) EventAddAmmo(weapon);
		}

		public void CallEventPickupAmmo(Item item)
		{
			if (EventPickupAmmo != null) EventPickupAmmo(item);
		}

		public void CallEventPlayerThrowCanister(Canister canister)
		{
			if (EventPlayerThrowCanister != null) EventPlayerThrowCanister(canister);
		}

		public void CallEventWeaponDoAction(string action)
		{
			if (EventWeaponDoAction != null) EventWeaponDoAction(action);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Places the player at the given world pose.
		/// </summary>
		public void MoveTo(Vector3 position, Quaternion rotation)
		{
			// Sets the transform directly, so the player jumps to the new pose within a single
			// frame.
			transform.position = position;
			transform.rotation = rotation;
		}

		/// <summary>
		/// The point on the player's camera that thrown weapons leave from.
		/// </summary>
		public Transform GetShootFrom()
		{
			// Searches the whole hierarchy on every call and returns null when no child is named
			// shoot_from.
			return Util.FindChild(transform, "shoot_from");
		}

		/// <summary>
		/// The player loses power health and the swarm takes the same attack back.
		/// </summary>
		public void TakeFliesAttack(int power, FliesMonster flies)
		{
			// Health is deducted before the rebound, so a fatal hit raises game over first. Once
			// isDead is set, PlayerHealth ignores the deduction, but the swarm still takes the
			// rebound. For example, power 10 takes the player from 100 to 90 and sends 10 back to
			// flies.
			CallEventPlayerHealthDeduction(power);
			flies.ReboundAttack(power);
		}
		#endregion
	}
}
