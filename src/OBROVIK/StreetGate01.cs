/*
 * A street gate that opens when the player enters its open trigger and, on the close trigger,
 * plays "cutscene02" through the GameManager on the "GAME" object instead of closing. It also
 * destroys both trigger objects on "clear_triggers".
 */
using UnityEngine;

namespace OBROVIK
{
	public class StreetGate01 : StreetGates 
	{
		private GameManager gameManager;

		public override void Start () 
		{
			base.Start();
			
			triggerOpenGate.Setup(this, true);
			triggerCloseGate.Setup(this, false);
			
			openToHash = Animator.StringToHash("SG01_Open");
			closeToHash = Animator.StringToHash("SG01_Close");

			gameManager = GameObject.Find("GAME").GetComponent<GameManager>();
		}
		
		public override void DoTriggerAction (string action, Collider col)
		{
			// A null collider passes this check, so calls without one can still run actions such
			// as "clear_triggers".
			if (col != null && col.tag != "Player") return;
			
			if (action == "enter_open_gate")
			{
				if (!isOpened) OpenGate();
			}
			else if (action == "enter_close_gate")
			{
				if (gameManager != null) gameManager.CallEventPlayCutScene("cutscene02");
			}
			else if (action == "clear_triggers")
			{
				Destroy(triggerOpenGate.gameObject);
				Destroy(triggerCloseGate.gameObject);
			}
		}
	}
}
