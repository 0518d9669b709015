using UnityEngine;

namespace OBROVIK
{
	/// <summary>
	/// Blood or splatter particles emitted on hits. decalName is set by the flies classes.
	/// </summary>
	public class BloodSplatterPS : MonoBehaviour
	{
		public string decalName;

		public void EmitBlood( int count )
		{
			GetComponent <ParticleSystem>().Emit (count);
		}
	}
}
