using UnityEngine;

namespace OBROVIK {
	/// <summary>
	/// Jail dog. It waits in the scene with DEBUG set until the cutscene plays its intro and
	/// ForceInit sends it after the player.
	/// </summary>
	public class Dog : Enemy
	{
		private IScene sceneListener;

		public override void Start()
		{
			rootBone = Util.FindChild(this.transform, "dog_root");

			// Runs last because base.Start needs rootBone, which is set above.
			base.Start();
		}

		public void SetSceneListener(IScene iScene)
		{
			sceneListener = iScene;
		}

		/// <summary>
		/// CutScene02 calls it right after activating the dog, maybe before Start has set anim.
		/// </summary>
		public void PlayIntro()
		{
			GetComponent<Animator>().SetTrigger("intro");
		}

		public override void OnAnimationEvent(string action)
		{
			switch(action)
			{
				case "dog_intro_done":
					sceneListener.DoAction(action);
					break;
				default:
					base.OnAnimationEvent(action);
					break;
			}
		}

		/// <summary>
		/// Ends the wait: the dog heads for the player as Enemy.OnEnable does.
		/// </summary>
		public void ForceInit()
		{
			DEBUG = false;
			OnEnable();
		}
	}
}
