/*
 * Whenever PlayerMaster raises EventPickUpItem, the item's pickupAudio plays once on this object's
 * AudioSource, for as long as the component is enabled.
 */
using UnityEngine;

namespace OBROVIK
{
	public class PlayerPickupItem : MonoBehaviour
	{
		private PlayerMaster playerMaster;
		private AudioSource audioSource;

		void OnEnable()
		{
			SetInitialReferences ();
			print ("enabled");
			playerMaster.EventPickUpItem += PickupItem;
		}

		void OnDisable()
		{
			playerMaster.EventPickUpItem -= PickupItem;
		}

		void SetInitialReferences() {
			playerMaster = GetComponent <PlayerMaster> ();
			audioSource = GetComponent <AudioSource> ();
		}

		void PickupItem( Item item ) {
			audioSource.PlayOneShot ( item.pickupAudio );
		}
	}
}
