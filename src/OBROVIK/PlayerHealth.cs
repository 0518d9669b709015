using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// Player health from 100 down to 0; reaching 0 kills the player once and raises game over.
	/// </summary>
	public class PlayerHealth : MonoBehaviour
	{
		private PlayerMaster	playerMaster;
		public int				playerHealth = 100;

		void OnEnable()
		{
			SetInitialReferences ();
			playerMaster.EventPlayerHealthDeduction += DeductHealth;
		}

		void OnDisable()
		{
			playerMaster.EventPlayerHealthDeduction -= DeductHealth;
		}

		void SetInitialReferences()
		{
			playerMaster = GetComponent <PlayerMaster>();
		}

		void DeductHealth( int healthChange )
		{
			if (playerMaster.isDead)
				return;

			playerHealth -= healthChange;
			if (playerHealth <= 0) {
				playerHealth = 0;
				playerMaster.isDead = true;
				GameObject.Find ("GAME").GetComponent <GameManager> ().CallEventGameOver ();
			}
		}
	}
}
