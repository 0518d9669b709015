/*
 * Passes the head-shake event's amplitude and duration on to the CameraShake found under this
 * object.
 */
using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// Shakes the player's camera on the head-shake event.
	/// </summary>
	public class PlayerShakeHead : MonoBehaviour
	{
		private PlayerMaster	playerMaster;
		private CameraShake		cameraShake;

		void OnEnable()
		{
			SetInitialReferences ();
			playerMaster.EventPlayerShakeHead += ShakeHead;
		}

		void OnDisable()
		{
			playerMaster.EventPlayerShakeHead -= ShakeHead;
		}

		void SetInitialReferences()
		{
			playerMaster = GetComponent <PlayerMaster>();
			// GetComponentInChildren also checks this object itself, so CameraShake may sit here
			// or on any child.
			cameraShake = GetComponentInChildren <CameraShake>();
		}

		void ShakeHead( float amplitude, float duration )
		{
			cameraShake.StartShake (amplitude, duration);
		}
	}
}
