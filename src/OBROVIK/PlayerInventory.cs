using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// What the player carries. The gate keys are set in the scene.
	/// </summary>
	public class PlayerInventory : MonoBehaviour
	{
		public bool hasGateKeys;
	}
}
