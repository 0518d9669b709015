/*
 * Scripted character run by a scene: callers fire Animator triggers for the intro, wine-handling
 * and fall sequences, and attach props to mount bones found in Start. Animation events go straight
 * to the IScene set through SetSceneListener, which must be set before any event fires. The
 * possessed look swaps the body texture, lights the eyes green and starts the flies.
 */
using UnityEngine;

namespace OBROVIK {
	public class Inkeeper : MonoBehaviour
	{
		private Animator animator;

		private IScene sceneListener;

		private Transform glassMount, blowflyDropMount, tapMount;

		private Material inkeeperMat;
		public Texture M03Texture;

		private Material eyesMat;
		private ParticleSystem fliesPS;

		public bool DEBUG = false;

		void Start()
		{
			animator = GetComponent<Animator>();

			glassMount = Util.FindChild(this.transform, "wine_rgt_hand_mount");
			blowflyDropMount = Util.FindChild(this.transform, "blowfly_drop_mount");
			tapMount = Util.FindChild(this.transform, "wine_lft_hand_mount");

			if(DEBUG)
				StartHandleWine();
		}

		void OnEnable()
		{
			// Renderer.material returns a per-object instance, so these edits leave other objects
			// sharing the material unchanged; the lookups happen only on the first enable.
			if(inkeeperMat == null)
				inkeeperMat = transform.Find("inkeeper_mesh").GetComponent<Renderer>().material;

			Transform root = this.transform.Find("inkeeper_root");
			
			if(eyesMat == null)
			{
				eyesMat = Util.FindChild(root, "inkeeper_eyes_mesh").GetComponent<Renderer>().material;
				eyesMat.SetColor("_EmissionColor", Color.black);
			}

			if(fliesPS == null)
				fliesPS = Util.FindChild(root, "flies_ps").GetComponent<ParticleSystem>();
		}

		void OnDisable()
		{
			fliesPS.Stop();
		}

		void Update() { }

		public void SetSceneListener(IScene iScene)
		{
			sceneListener = iScene;
		}

		public void PlayPossessedIntro()
		{
			// The look changes only when all three are present, but the trigger fires either way.
			if(inkeeperMat != null && M03Texture != null && eyesMat != null)
			{
				inkeeperMat.SetTexture("_MainTex", M03Texture);
				
				eyesMat.SetColor("_EmissionColor", Color.green);

				fliesPS.Play();
			}

			animator.SetTrigger("intro_possessed");
		}

		public void StartHandleWine()
		{
			animator.SetTrigger("handle_wine");
		}

		public void GrabTap(Transform tapMesh)
		{
			tapMesh.parent = tapMount;
		}

		public void StartFall()
		{
			animator.SetTrigger("fall");
		}

		public void MountFly(Transform fly)
		{
			fly.parent = blowflyDropMount;
			fly.position = blowflyDropMount.position;
			fly.rotation = blowflyDropMount.rotation;
		}

		public void GrabWineGlass(Transform wineGlass)
		{
			wineGlass.parent = glassMount;
			wineGlass.rotation = glassMount.rotation;
			wineGlass.localPosition = Vector3.zero;
		}

		public void OnAnimationEvent(string action)
		{
			sceneListener.DoAction(action);
		}

		public void Wait() { }

		public void Resume() { }
	}
}
