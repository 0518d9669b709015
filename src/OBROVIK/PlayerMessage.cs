using UnityEngine;
using UnityEngine.UI;

namespace OBROVIK
{
	/// <summary>
	/// Shows the player's messages in the HUD text; an empty message clears it.
	/// </summary>
	public class PlayerMessage : MonoBehaviour
	{
		private PlayerMaster	playerMaster;
		public Text				messageText;

		void OnEnable()
		{
			SetInitialReferences ();
			playerMaster.EventShowMessageUI += ShowMessage;
		}

		void OnDisable()
		{
			playerMaster.EventShowMessageUI -= ShowMessage;
		}

		void SetInitialReferences()
		{
			playerMaster = GetComponent <PlayerMaster>();
		}

		void ShowMessage( string message )
		{
			messageText.text = message;
		}
	}
}
