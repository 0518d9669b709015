/*
 * Runs the first cut scene as a chain of animation events. Each handled event moves the fly and
 * the camera to the next mount and triggers the next clip, from blowfly00 through blowfly05, then
 * on to cam05. Start finds the mount transforms by child name, registers this scene as the
 * listener on the player, the fly and the innkeeper, and records the player's pose in sceneObject.
 * The chain ends at "player_angry_done", which reports the scene name to the GameManager. End
 * hides the actors and this object, and lights the chophouse fire the first time it runs.
 */
using UnityEngine;
using OBROVIK;

namespace OBROVIK
{
	public class CutScene01 : CutScene
	{
		public Fly 			fly;
		public PlayerFull	playerFull;
		public Inkeeper 	inkeeper;
		public M03			inkeeperMonster;
		public Chophouse		chophouse;
		public Church			church;
		public Transform	wineGlass;
		public Transform	wineGlass2;
		public GameObject	natureObject;

		private Transform	blowflyMount01;
		private Transform	blowflyMount02;
		private Transform	blowflyMount03;
		private Transform	blowflyMount04;
		private Transform	blowflyMount05;
		
		private Transform	camMount01;
		private Transform	camMount02;
		private Transform	camMount03;
		private Transform	camMount04;
		private Transform	camMount05;
		private Transform	camMount07;

		private Transform	chophouseWeaponContainer;

		private Transform wineGlassMount;
		private Transform wineGlass2Mount;

		public override void Start () {
			base.Start ();

			// A missing child leaves its mount null, and a null mount only fails later, when an
			// event tries to use it.
			blowflyMount01 = transform.Find( "blowfly_mount1" );
			blowflyMount02 = transform.Find( "blowfly_mount2" );
			blowflyMount03 = transform.Find( "blowfly_mount3" );
			blowflyMount04 = transform.Find( "blowfly_mount4" );
			blowflyMount05 = transform.Find( "blowfly_mount5" );
			camMount01 = transform.Find( "cam_mount1" );
			camMount02 = transform.Find( "cam_mount2" );
			camMount03 = transform.Find( "cam_mount3" );
			camMount04 = transform.Find( "cam_mount4" );
			camMount05 = transform.Find( "cam_mount5" );
			camMount07 = transform.Find( "cam_mount7" );

			wineGlassMount = transform.Find ( "balcony_wine_glass_mount" );
			wineGlass2Mount = transform.Find ( "balcony_wineglass2_mount" );

			chophouseWeaponContainer = transform.Find ( "weapon_container" );

			playerFull.SetSceneListener (this);
			fly.SetSceneListener (this);
			inkeeper.SetSceneListener (this);
			sceneObject.sceneName =  "cutscene01";
			// The stored pose is the player's pose raised by 0.5 on y. For example, a player
			// standing at y 1.2 is recorded at y 1.7.
			sceneObject.playerPosition = new Vector3( playerFull.transform.position.x, playerFull.transform.position.y + 0.5f, playerFull.transform.position.z );
			sceneObject.playerRotation = playerFull.transform.rotation;
		}

		public override void End (string sceneName = null)
		{
			base.End( sceneName );
			playerFull.gameObject.SetActive (false);
			inkeeper.gameObject.SetActive (false);
			gameObject.SetActive (false);

			// Only End sets isFinished in this class. The first End call therefore ignites the
			// fire, starts it and inits the chophouse, and any later call skips that.
			if (!isFinished) {
				chophouse.Ignite();
				chophouse.StartFire();
				chophouse.Init ();
				isFinished = true;
			}
		}

		public override void Play (string clipName)
		{
			// This scene plays on Animator layer 0 and mutes layer 1 before it fires any trigger.
			anim.SetLayerWeight( 0, 1 );
			anim.SetLayerWeight( 1, 0 );

			// A null clip means a fresh start. The player's pose is sampled again, with the same
			// 0.5 lift, and the chain begins at blowfly00.
			if (clipName == null) {
				sceneObject.playerPosition = new Vector3( playerFull.transform.position.x, playerFull.transform.position.y + 0.5f, playerFull.transform.position.z );
				sceneObject.playerRotation = playerFull.transform.rotation;

				base.Play( "blowfly00" );
			} else {
				base.Play (clipName);
			}
		}

		public override void OnAnimationEvent (string action)
		{
			// Cases not listed here are ignored. Some steps only start an actor's animation, and
			// the chain continues when that actor sends its own "done" event back through this
			// listener.
			switch( action ) {

				case "play_bell":
					church.PlayBell();
					break;

				// This event is accepted but has no effect.
				case "release_flies":
					break;
				case "blowfly00_done":
					fly.SetParentTransform( blowflyMount01 );
					MountCamera ( camMount01 );
					Play ( "blowfly01" );
					break;
				case "blowfly01_done":
					// The chain waits here until the fly sends "blowfly_intro_done".
					fly.PlayIntro ();

					break;
				case "blowfly_intro_done":
					fly.SetParentTransform( blowflyMount02 );
					chophouse.TurnTVOn();
					Play ( "blowfly02" );
					break;
				case "stop_church":
					church.StopFlies ();
					break;
				case "drink01":
					// The weapon goes into the chophouse weapon container before the drink starts,
					// and the drink uses the event name "drink01".
					playerFull.GrabWeapon ( chophouseWeaponContainer );
					playerFull.StartDrink ( action );
					break;
				case "blowfly02_done":
					MountCamera( camMount02 );
					inkeeper.StartHandleWine();
					fly.SetParentTransform( blowflyMount03 );
					Play ( "blowfly03" );
					break;
				case "inkeeper_handle_wine_done":
					MountCamera( camMount03 );
					fly.SetParentTransform( blowflyMount04 );
					Play ( "blowfly04" );

					break;
				case "attack_inkeeper_fly":
					inkeeper.MountFly ( fly.transform );
					fly.Idle ();
					break;
				case "blowfly04_done":
					fly.Attack();
					break;
				case "blowfly_attack":
					inkeeper.StartFall ();
					break;

				case "lookAround":
					playerFull.LookAround( action );
					break;
				case "blowfly_attack_done":
					fly.StartFly();
					fly.SetParentTransform( blowflyMount05 );
					Play ( "blowfly05" );
					MountCamera ( camMount04 );
					break;
				case "blowfly05_done":
					chophouse.Ignite();
					break;
				case "blast_fly_killer":
					fly.Hide();
					chophouse.BlastFlyKiller();
					break;
				case "look_around_done":
					MountCamera( camMount05 );
					inkeeper.PlayPossessedIntro();
					Play ( "cam05" );
					break;
				case "grab_wine_glass":
					playerFull.GrabWineGlass( wineGlass );
					break;
				case "drop_wine_glass":
					// The glass is reparented and then snapped, so it rests on the balcony mount
					// with world rotation reset.
					wineGlass.parent = wineGlassMount;
					wineGlass.rotation = Quaternion.identity;
					wineGlass.position = wineGlassMount.position;
					break;
				case "inkeeper_grab_wine_glass":
					inkeeper.GrabWineGlass( wineGlass2 );
					break;
				case "inkeeper_drop_wine_glass":
					wineGlass2.parent = wineGlass2Mount;
					wineGlass2.rotation = Quaternion.identity;
					wineGlass2.position = wineGlass2Mount.position;

					// The second drink starts only after the innkeeper has put down his glass.
					playerFull.StartDrink( "drink02" );
					break;
				case "player_update_piss_ui":
					// This tells the camera UI to update the piss display with the value 2.
					cutSceneCam.GetComponent <CSCamUI>().UpdatePiss( 2 );
					break;
				case "inkeeper_grab_tap":
					inkeeper.GrabTap( chophouse.GetTap ());
					break;
				case "inkeeper_possessed_intro_done":
					MountCamera( camMount07 );
					playerFull.ThrowGlassAngry ();
					break;
				case "player_throw_glass":
					// Detaching the glass leaves it free in world space at its current pose.
					wineGlass.parent = null;
					break;
				case "player_angry_done":
					// The scene end is reported first, and the chophouse is then initialised.
					gameManager.CallEventCutSceneEnd( sceneObject.sceneName );
					chophouse.Init ();
					break;
			}
		}

		public override void DoAction (string action) {
			// Any step of the chain can be triggered by name, as if the Animator had sent it.
			OnAnimationEvent (action);
		}

	}
}
