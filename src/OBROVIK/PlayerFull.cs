using UnityEngine;

namespace OBROVIK {
	/// <summary>
	/// The player's full body in the cutscenes, driven by animator triggers. Props are parented to
	/// named hand mounts and animation events are passed on to the scene listener.
	/// </summary>
	public class PlayerFull : MonoBehaviour
	{
		private Animator animator;

		private IScene sceneListener;

		private Transform weaponMount, glassMount;

		void Start()
		{
			animator = GetComponent<Animator>();

			weaponMount = Util.FindChild(this.transform, "weapon_hand_mount");
			glassMount = Util.FindChild(this.transform, "glass_hand_mount");
		}

		public void SetSceneListener(IScene iScene)
		{
			sceneListener = iScene;
		}

		public void GrabWeapon(Transform weaponContainer)
		{
			weaponContainer.parent = weaponMount;
			weaponContainer.rotation = weaponMount.rotation;
			weaponContainer.localPosition = Vector3.zero;
		}

		public void GrabWineGlass(Transform wineGlass)
		{
			wineGlass.parent = glassMount;
			wineGlass.rotation = glassMount.rotation;
			wineGlass.localPosition = Vector3.zero;
		}

		public void StartDrink(string action)
		{
			animator.SetTrigger(action);
		}

		public void LookAround(string action)
		{
			animator.SetTrigger(action);
		}

		public void ThrowGlassAngry()
		{
			animator.SetTrigger("throw_glass_angry");
		}

		public void Idle()
		{
			animator.SetTrigger("idle");
		}

		public void LookbackAngry()
		{
			animator.SetTrigger("lookback_angry");
		}

		public void OnAnimationEvent(string action)
		{
			// Requires SetSceneListener to have been called before any animation event fires.
			sceneListener.DoAction(action);
		}
	}
}
