/*
 * Shows a running score on a UICounter. SetScore stores the value it receives, and SetUI adds that
 * value to the number the counter shows. Score events therefore act as increments: a counter
 * showing "000120" that gets SetScore(30) shows 150.
 */
using UnityEngine;

namespace OBROVIK
{
	public class PlayerScore : MonoBehaviour
	{
		private PlayerMaster	playerMaster;
		private AudioSource		audioSource;
		public UICounter 		scoreCounter;

		private int 			playerScore;

		void Start()
		{
			UICounterProperties properties = new UICounterProperties ();
			properties.backwards = false;
			// The counter counts forward and starts at "000000".
			properties.value = "000000";
			scoreCounter.Setup( properties );
		}

		void OnEnable()
		{
			SetInitialReferences ();
			playerMaster.EventPlayerSetScore += SetScore;
		}

		void OnDisable()
		{
			playerMaster.EventPlayerSetScore -= SetScore;
		}

		void SetInitialReferences()
		{
			playerMaster = GetComponent <PlayerMaster>();
			audioSource = GetComponent<AudioSource> ();
		}

		void SetScore( int score )
		{
			playerScore = score;

			if (audioSource != null) {
			}

			SetUI( false );
		}

		void SetUI( bool now = false ) {
			if (scoreCounter != null) {
				// The counter's text is parsed back into an int, and leading zeros parse without
				// trouble.
				int current = int.Parse( scoreCounter.GetValue () );
				scoreCounter.SetValue ( (current + playerScore).ToString(), now );
			}
		}
	}
}
