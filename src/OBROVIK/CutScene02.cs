/*
 * Runs the second cut scene, in which the jail opens and the boss and the dog enter. Start hides
 * both monsters by deactivating them and moving them 10 units down, and each intro moves its
 * monster back up. Play with a null clip places the player, the fly and the camera on their mounts
 * and fires "cam01" on layer 1. The events then chain through the door bang, the boss intro, the
 * dog intro and cam03. "cam_mount03_done" marks the scene finished and reports its end after one
 * second. End, when called before that, puts the boss, the dog and the jail into their final state
 * directly.
 */
using UnityEngine;

namespace OBROVIK
{
	public class CutScene02 : CutScene
	{
		public Fly 			fly;
		public PlayerFull	playerFull;
		public Boss01 		boss01;
		public Dog 			dog;
		public M01			m01;
		public Jail 		jail;

		public Transform	blowflyMount01;
		private Transform	blowflyMount02;

		public Transform	camMount01;
		private Transform	camMount02;
		private Transform	camMount03;

		public Transform	playerFullMount;

		public StreetGate01	streetGates1;
		public StreetLight[]	streetLights;
		public StreetGate01 streetGate;
		public Light 		outLight;

		public override void Start () {
			base.Start ();

			if (blowflyMount01 == null)
				blowflyMount01 = transform.Find( "blowfly_mount1" );
			blowflyMount02 = transform.Find( "blowfly_mount2" );

			// Unlike blowflyMount01 and playerFullMount, camMount01 is always replaced by the
			// child lookup here.
			camMount01 = transform.Find( "cam_mount1" );
			camMount02 = transform.Find( "cam_mount2" );
			camMount03 = transform.Find( "cam_mount3" );

			if (playerFullMount == null)
				playerFullMount = transform.Find( "player_full_mount" );

			boss01.SetSceneListener (this);
			jail.SetSceneListener (this);
			dog.SetSceneListener( this );

			// hide monsters
			boss01.gameObject.SetActive ( false );
			// Each -10 move is paired with one +10 move: boss in "door_bang_done", dog in
			// "cam_mount02_done", or either one in End when it is still inactive.
			boss01.transform.Translate( 0, -10, 0 );
			dog.gameObject.SetActive ( false );
			dog.transform.Translate( 0, -10, 0 );
			// hidden by default
			jail.SetActive ( false );

			sceneObject.sceneName =  "cutscene02";
			// The recorded pose is the mount's pose raised by 0.5 on y, not the player's current
			// pose.
			sceneObject.playerPosition = new Vector3( playerFullMount.transform.position.x, playerFullMount.transform.position.y + 0.5f, playerFullMount.transform.position.z );
			sceneObject.playerRotation = playerFullMount.transform.rotation;
		}

		public override void Play (string clipName)
		{
			// This scene plays on Animator layer 1 and mutes layer 0.
			anim.SetLayerWeight (0, 0);
			anim.SetLayerWeight (1, 1);

			if (clipName == null) {
				// element setup - because not all scenes start this way
				playerFull.SetSceneListener( this );
				fly.SetSceneListener( this );

				// player
				if (playerFullMount == null)
					playerFullMount = transform.Find( "player_full_mount" );
					
				// The player is snapped to the mount before the pose is recorded and the player is
				// shown, so the scene always starts from the mount.
				playerFull.transform.position = playerFullMount.position;
				playerFull.transform.rotation = playerFullMount.rotation;
				sceneObject.playerPosition = new Vector3( playerFullMount.transform.position.x, playerFullMount.transform.position.y + 0.5f, playerFullMount.transform.position.z );
				sceneObject.playerRotation = playerFullMount.transform.rotation;
				playerFull.gameObject.SetActive ( true );
				playerFull.Idle ();

				// fly
				if (blowflyMount01 == null)
					blowflyMount01 = transform.Find( "blowfly_mount1" );
				MountFly( blowflyMount01 ); 

				// camera
				if (camMount01 == null)
					camMount01 = transform.Find( "cam_mount1" );
				MountCamera( camMount01 );

				// turn off prison stuff
				jail.TurnInteriorLightsOff ();

				// play it
				base.Play ( "cam01" );
			} else {
				base.Play (clipName);
			}
		}

		public override void OnAnimationEvent (string action)
		{
			switch( action ) {
				case "turn_out_light_on":
					outLight.enabled = true;
					break;
				case "cam_mount01_done":
					Play ( "blowfly01" );
					outLight.enabled = true;
					break;
				case "fly_mount01_done":
					jail.DoorBang ();
					break;
				case "sling_cam":
					// Starts the CameraSlingShot component on the cut-scene camera with the
					// arguments 0.5 and 0.4.
					cutSceneCam.GetComponent <CameraSlingShot>().Sling( 0.5f, 0.4f );
					break;
				case "door_bang_done":
					// The boss is activated before its intro is called, and is moved up 10 to undo
					// the offset from Start.
					jail.DoorOpen();
					cutSceneCam.GetComponent <CameraSlingShot>().Sling( 1, 1.4f );

					boss01.gameObject.SetActive ( true );
					MountFly ( blowflyMount02 );
					Play ( "blowfly02" );
					boss01.Intro ();

					// bring back into view
					boss01.transform.Translate( 0, 10, 0 );
					break;
				case "boss01_intro_done":
					MountCamera ( camMount02 );
					Play ( "cam02" );

					break;
				case "cam_mount02_done":
					jail.BlastDoggyDoor();
					// Activating the dog and playing its intro leads to "dog_intro_done", which
					// moves the camera to mount 3.
					dog.gameObject.SetActive (true);
					dog.PlayIntro ();

					// bring back into view
					dog.transform.Translate( 0, 10, 0 );
					break;
				case "dog_intro_done":
					MountCamera ( camMount03 );
					Play ( "cam03" );

					playerFull.LookbackAngry();

					streetGate.CloseGate ();
					break;
				case "turn_street_lights_off":
					foreach( StreetLight light in streetLights ) {
						light.TurnLightOff ();
					}
					break;
				case "cam_mount03_done":
					// Setting isFinished here makes a later End skip its skip-path setup. The
					// scene end is reported one second later through Invoke.
					isFinished = true;
					dog.ForceInit();
					boss01.ForceInit ();
					Invoke ( "FinishCutScene", 1f );
					break;
				case "finish":
					// Restores the final state: jail interior lights on, jail active, outside
					// light off, gate open and street lights on.
					jail.TurnInteriorLightsOn ();
					jail.SetActive( true );
					outLight.enabled = false;
					streetGate.OpenGate ();
					// turn ON street lights
					foreach( StreetLight light in streetLights ) {
						light.TurnLightOn ();
					}
					break;
			}
		}

		private void FinishCutScene() {
			// CancelInvoke with no arguments clears every pending Invoke on this component before
			// the end is reported.
			CancelInvoke();
			gameManager.CallEventCutSceneEnd( sceneObject.sceneName );
		}

		private void MountFly( Transform flymount ) {
			// The fly is parented under the mount and snapped to it, in the same way MountCamera
			// handles the camera.
			fly.transform.parent = flymount;
			fly.transform.position = flymount.position;
			fly.transform.rotation = flymount.rotation;
		}

		/// <summary>
		/// Skipping the scene before it finishes brings the boss and dog in directly, each raised
		/// by 10 here unless its intro already raised it, and shows the jail's m01 as "finish" does.
		/// </summary>
		public override void End ( string sceneName = null )
		{
			base.End( sceneName );
			playerFull.gameObject.SetActive (false);
			// The jail is initialised on every End, whether the scene finished or was skipped.
			jail.Init ();

			if (!isFinished) {
				outLight.enabled = true;
				if (!boss01.gameObject.activeSelf)
					boss01.transform.Translate( 0, 10, 0 );
				boss01.gameObject.SetActive (true);
				boss01.ForceInit();
				if (!dog.gameObject.activeSelf)
					dog.transform.Translate( 0, 10, 0 );
				dog.gameObject.SetActive( true );
				dog.ForceInit();
				jail.SetActive( true );
				isFinished = true;

				// quickies
				if (streetGates1 != null) {
					// This runs only when streetGates1 is assigned, and sends it the
					// "clear_triggers" action with a null argument.
					streetGates1.DoTriggerAction( "clear_triggers", null );
				}
			}
			// This object is deactivated last, after every other change has been made.
			gameObject.SetActive (false);
		}

		public override void DoAction (string action) {
			// Any step can be triggered by name, as if the Animator had sent it.
			OnAnimationEvent (action);
		}

	}
}
