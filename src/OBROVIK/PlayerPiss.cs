/*
 * Keeps the player's piss meter between 0 and 100. The meter drops by 5 about 3 seconds after the
 * component is enabled, then by 5 every 13 seconds after each change. Drinking raises it. Each
 * change redraws the bar icons and broadcasts the new value through PlayerMaster.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBROVIK
{
	public class PlayerPiss : MonoBehaviour
	{
		private PlayerMaster			playerMaster;
		public int						playerPiss;
		public GameObject 				pissBars;
		public Texture 					levelOn;
		public Texture 					levelOff;

		void OnEnable()
		{
			SetInitialReferences ();
			SetUI ();
			playerMaster.EventPlayerPissDeduction 	+= DeductPiss;
			playerMaster.EventPlayerPissIncrease 	+= IncreasePiss;
			Invoke ("DamagePiss", 3);
		}

		void OnDisable()
		{
			playerMaster.EventPlayerPissDeduction 	-= DeductPiss;
			playerMaster.EventPlayerPissIncrease 	-= IncreasePiss;
			CancelInvoke ("DamagePiss");
		}

		void SetInitialReferences()
		{
			playerMaster				  			= GetComponent <PlayerMaster>();
		}

		void Start()
		{
		}

		void DamagePiss() {
			DeductPiss (5);
		}

		void DeductPiss( int pissChange )
		{
			// Any pending drain is cancelled before a new one is scheduled, so at most one drain
			// is queued at a time.
			CancelInvoke ("DamagePiss");
			playerPiss -= pissChange;
			// The meter is clamped at 0. For example, 3 minus 5 gives 0.
			if (playerPiss <= 0) playerPiss = 0;

			// update UI
			SetUI( );
			playerMaster.CallEventPlayerPissUpdate (playerPiss);
			Invoke ("DamagePiss", 13 );
		}

		void IncreasePiss( int pissChange )
		{
			// player is drinking
			CancelInvoke ("DamagePiss");
			playerPiss += pissChange;
			if (playerPiss > 100) playerPiss = 100; 	// cap

			// update UI
			SetUI();
			playerMaster.CallEventPlayerPissUpdate (playerPiss);

			// back to losing piss
			Invoke ("DamagePiss", 13 );
		}

		void SetUI()
		{
			if (pissBars == null)
				return;

			// The division is integer division, done before rounding. For example, 47 / 10 gives
			// 4.
			int max = Mathf.RoundToInt( playerPiss / 10);
			int count = pissBars.transform.childCount;
			foreach (Transform child in pissBars.transform) {
				// count runs from childCount down to 1, so the last max children are lit. With 10
				// bars and a meter of 47, the last four bars are lit.
				if (count <= max)
					child.GetComponent <RawImage> ().texture = levelOn;
				else
					child.GetComponent <RawImage> ().texture = levelOff;
				count--;
			}
		}
	}
}
