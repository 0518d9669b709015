/*
 * Pauses and resumes the player when PlayerMaster raises EventPlayerPause. Each event flips
 * isPaused and turns the first-person controller and the PlayerAnim component off or back on. The
 * handler is subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

namespace OBROVIK
{
	public class PlayerPause : MonoBehaviour
	{
		private PlayerMaster playerMaster;
		private FirstPersonController playerController;
		private PlayerAnim playerAnim;
		private bool isPaused;

		void OnEnable()
		{
			SetInitialReferences ();
			SetUI ();
			playerMaster.EventPlayerPause += PausePlayer;
		}

		void OnDisable()
		{
			playerMaster.EventPlayerPause -= PausePlayer;
		}

		void SetInitialReferences()
		{
			playerMaster = GetComponent< PlayerMaster >();
		}

		void Start()
		{
			playerController = GetComponent<FirstPersonController> ();
			playerAnim = GetComponentInChildren<PlayerAnim> ();
		}

		private void PausePlayer()
		{
			// This is a toggle, so two events in a row leave the player running again.
			if (isPaused)
				isPaused = false;	// unpause
			else
				isPaused = true;	// pause

			// The controller and animator references come from Start, so the handler depends on
			// Start having run.
			playerController.enabled = !isPaused;
			playerAnim.enabled = !isPaused;
		}

		private void SetUI() {
		}
	}
}
