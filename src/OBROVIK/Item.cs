using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// Pickup dropped by enemies. The player touching it picks it up once, and the item's type
	/// decides what it gives.
	/// </summary>
	public class Item : MonoBehaviour
	{
		public enum ItemType
		{
			GAS_CANISTER,
			SHELLS,
			WINE_BOTTLE,
			WINE_CARBOY
		}

		public ItemType 		type;
		public int 				itemPower;
		public AudioClip 		pickupAudio;

		private bool 			isPickedUp;

		/// <summary>
		/// Lets the dropped item fall free.
		/// </summary>
		public void Spawn()
		{
			GetComponent <Rigidbody>().isKinematic = false;
		}

		void OnTriggerEnter( Collider col )
		{
			if (isPickedUp || col.tag != "Player")
				return;

			isPickedUp = true;

			PlayerMaster playerMaster = col.GetComponent <PlayerMaster>();
			playerMaster.CallEventPickUpItem (this);

			switch (type) {
			case ItemType.SHELLS:
				playerMaster.CallEventPickupAmmo (this);
				break;
			case ItemType.WINE_BOTTLE:
			case ItemType.WINE_CARBOY:
				playerMaster.CallEventPlayerPissIncrease (itemPower);
				break;
			case ItemType.GAS_CANISTER:
				Chainsaw chainsaw = playerMaster.GetComponentInChildren <Chainsaw>();
				chainsaw.fuel += itemPower;
				playerMaster.CallEventAddAmmo (chainsaw);
				break;
			}

			Destroy (gameObject);
		}
	}
}
