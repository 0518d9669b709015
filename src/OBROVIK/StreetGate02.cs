/*
 * A street gate that opens only for a player whose PlayerInventory has gate keys and otherwise
 * shows UIMessage. Entering the close trigger plays the close animation and sound.
 */
using UnityEngine;

namespace OBROVIK
{
	public class StreetGate02 : StreetGates 
	{
		public override void Start () 
		{
			base.Start();
			
			triggerOpenGate.Setup(this, true);
			triggerCloseGate.Setup(this, false);
			
			openToHash = Animator.StringToHash("SG02_Open");
			closeToHash = Animator.StringToHash("SG02_Close");
		}
		
		public override void DoTriggerAction (string action, Collider col)
		{
			// The base method's tag check only returns from the base method, so the code below
			// runs for any collider.
			base.DoTriggerAction (action, col);
			
			if (action == "enter_open_gate")
			{
				if (!isOpened)
				{
					// PlayerInventory is read from the object that holds the collider's
					// PlayerMaster.
					PlayerInventory playerInventory = col.transform.GetComponent<PlayerMaster>().transform.GetComponent<PlayerInventory>();
					if (playerInventory.hasGateKeys)
					{
						anim.SetTrigger(openToHash);
						audioSource.PlayOneShot(openClip);
						triggerOpenGate.DisableTrigger();
						isOpened = true;
					}
					else
					{
						col.transform.GetComponent<PlayerMaster>().CallEventShowMessageUI(UIMessage);
					}
				}
			}
			else if (action == "enter_close_gate")
			{
				anim.SetTrigger(closeToHash);
				audioSource.PlayOneShot(closeClip);
				isOpened = false;
				triggerCloseGate.DisableTrigger();
			}
		}
	}
}
