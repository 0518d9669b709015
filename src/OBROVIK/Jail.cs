/*
 * Controls the jail set. Init opens the entrance and blasts the doggy door once. Animation events
 * then drive a door-bang loop that reports to the scene listener. Two trigger volumes open the
 * office door and raise the alarm, which spins the red light, darkens the interior and opens the
 * cell door two seconds later. SetSceneListener must be called before any bang callback runs.
 */
using UnityEngine;

namespace OBROVIK
{
	public class Jail : MonoBehaviour, ITrigger
	{
		private Transform whiteLight;
		private Light redLight;
		private Light officeLight;
		private ParticleSystem doorOpenPS;
		private M01 m01;
		private IScene iScene;
		private Animator anim;
		private int doorOpenToHash = Animator.StringToHash("DoorOpen");
		private int doorBangToHash = Animator.StringToHash("DoorBang");
		private int cellDoorOpenToHash = Animator.StringToHash("CellDoorOpen");
		private int officeDoorOpenToHash = Animator.StringToHash("OfficeDoorOpen");
		private int bangTimes = 0;
		private int totalBangs = 2;
		private Transform doggyDoor;
		private bool isInitialized;
		private bool isAlarm;

		/* - NORMAL METHODS - */
		// Use this for initialization
		void Start () 
		{
			Transform fxContainer = transform.Find("fx_container");
			doorOpenPS = fxContainer.Find("door_open_ps").GetComponent<ParticleSystem>();
			whiteLight = transform.Find("jail_main_light_mesh");
			officeLight = fxContainer.Find("office_light").GetComponent<Light>();
			redLight = fxContainer.Find("red_light").GetComponent<Light>();
			anim = GetComponent<Animator>();
			doggyDoor = transform.Find("jail_doggy_door_mesh");
			m01 = transform.Find("characters_container").Find("m01").GetComponent<M01>();
			m01.hasWeapon = false;

			transform.Find("office_trigger").GetComponent<Trigger>().Setup(this, false);
			transform.Find("alarm_trigger").GetComponent<Trigger>().Setup(this, false);
		}

		void Update ()
		{
			if (isAlarm)
			{
				redLight.transform.Rotate(new Vector3(0f, redLight.transform.rotation.y - 15.0f, 0f));
			}
		}

		/* - SPECIFIC METHODS - */
		public void Init()
		{
			// Init is one-shot; later calls return without replaying the door animation or the
			// blast.
			if (isInitialized) return;

			DoorOpen();
			BlastDoggyDoor();
			isInitialized = true;
		}

		public void OfficeDoorOpen()
		{
			anim.SetTrigger(officeDoorOpenToHash);
		}

		public void DoorOpen()
		{
			anim.SetTrigger(doorOpenToHash);
			doorOpenPS.Emit(10);
		}

		public void DoorBang()
		{
			anim.SetTrigger(doorBangToHash);
			doorOpenPS.Emit(4);

			iScene.DoAction("sling_cam");
		}

		public void BlastDoggyDoor()
		{
			// Enabling the collider and clearing isKinematic hand the doggy door over to physics,
			// since a kinematic body would ignore the forces below.
			doggyDoor.GetComponent<BoxCollider>().enabled = true;
			Rigidbody doorRB = doggyDoor.GetComponent<Rigidbody>();
			doorRB.isKinematic = false;
			// add some rotation to make the door fall by the left side
			doorRB.AddForce(-doggyDoor.right * 500.0f, ForceMode.Force);
			doorRB.AddTorque(doggyDoor.up * 600f, ForceMode.Force);
		}

		private void DoorBangDone()
		{
			// CancelInvoke clears every pending Invoke on this component before the scene is told
			// that the bangs are done.
			CancelInvoke();
			iScene.DoAction("door_bang_done");
		}

		public void CellDoorOpen()
		{
			anim.SetTrigger(cellDoorOpenToHash);

			if (m01 != null) m01.DEBUG = false;
		}

		public void TurnInteriorLightsOff()
		{
			whiteLight.GetComponentInChildren<Light>().enabled = false;
			whiteLight.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.black);
			officeLight.enabled = false;
		}

		public void TurnInteriorLightsOn()
		{
			whiteLight.GetComponentInChildren<Light>().enabled = true;
			whiteLight.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.white);
			officeLight.enabled = true;
			
			// Unparenting lets m01 move independently of the jail's transform from here on.
			if (m01 != null) m01.transform.parent = null;
		}

		public void SetActive(bool val)
		{
			m01.gameObject.SetActive(val);
		}

		public void TurnAlarmOn()
		{
			redLight.enabled = true;
			isAlarm = true;
			TurnInteriorLightsOff();
		}

		public void TurnAlarmOff()
		{

		}

		/* - EVENTS - */
		public void OnAnimationEvent(string action)
		{
			switch (action)
			{
			case "door_bang_done":
				CancelInvoke();
				// With totalBangs at 2, the first "door_bang_done" makes bangTimes 1 and queues
				// another DoorBang in 2 seconds. The second makes it 2 and queues DoorBangDone
				// instead, which ends the loop. CancelInvoke runs first so only one follow-up is
				// pending.
				bangTimes++;
				if (bangTimes == totalBangs) Invoke("DoorBangDone", 2.0f);
				else Invoke("DoorBang", 2.0f);
				break;
			}
		}

		public void SetSceneListener (IScene listener)
		{
			iScene = listener;
		}

		// ITrigger
		public void DoTriggerAction(string action, Collider col)
		{
			switch (action)
			{
			case "enter_office":
				// Disabling the trigger's collider means each volume acts only once.
				transform.Find("office_trigger").GetComponent<BoxCollider>().enabled = false;
				OfficeDoorOpen();
				break;
			case "enter_alarm":
				transform.Find("alarm_trigger").GetComponent<BoxCollider>().enabled = false;
				TurnAlarmOn();
				// The cell door opens 2 seconds after the alarm starts.
				Invoke("CellDoorOpen", 2.0f);
				break;
			}
		}
	}
}
