/*
 * Base for cut scenes driven by an Animator. Play turns the cut-scene camera on and fires the
 * Animator trigger named by the clip, and End turns that camera off. Subclasses react to named
 * steps by overriding OnAnimationEvent and DoAction. OnEnable fills in the Animator and the
 * GameManager on the "GAME" object when they are still null, so calls that arrive before Start can
 * still use them.
 */
using UnityEngine;
using OBROVIK;

namespace OBROVIK
{
	public class CutScene : MonoBehaviour, IScene
	{
		protected 	Animator				anim;
		protected	IScene 					iScene;
		protected 	GameManager 			gameManager;
		public		string[]				clipAnimNames;

		public		Camera					cutSceneCam;
		private 	bool 					wait;
		protected 	bool 					hasStarted;
		public 		bool 					isFinished;

		public		SceneObject				sceneObject;

		// Use this for initialization
		public virtual void Start ()
		{
			// get anim
			anim = GetComponent < Animator >();
			// Start replaces sceneObject with a new instance, so any value assigned before Start
			// is lost.
			sceneObject = new SceneObject ();
		}

		void Update ()
		{
			if (wait)
				return;
		}

		void OnEnable()
		{
			if (anim == null)
				anim = GetComponent < Animator >();

			if (gameManager == null)
				gameManager = GameObject.Find( "GAME" ).GetComponent <GameManager> ();
		}

		public virtual void Play (string clipName = null) {
			cutSceneCam.gameObject.SetActive (true);
			anim.SetTrigger( clipName );
		}

		public virtual void End (string sceneName = null) {
			cutSceneCam.gameObject.SetActive (false);
		}

		public virtual void OnAnimationEvent( string action ) {
		}

		/// <summary>
		/// The camera is parented under the mount first and then snapped to its world position and
		/// rotation, so it follows the mount from that point on.
		/// </summary>
		public void MountCamera( Transform camContainer ) {
			cutSceneCam.transform.parent = camContainer;
			cutSceneCam.transform.position = camContainer.position;
			cutSceneCam.transform.rotation = camContainer.rotation;
			cutSceneCam.gameObject.SetActive ( true );
		}

		public void UnmountCamera() {
			cutSceneCam.transform.parent = null;
		}

		public virtual void DoAction( string action ) {}
	}
}
