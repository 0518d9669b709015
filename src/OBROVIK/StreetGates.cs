/*
 * Holds the behaviour shared by the street gates. Start caches the Animator, the AudioSource and
 * both trigger children. Subclasses assign openToHash and closeToHash after calling base.Start.
 * OpenGate and CloseGate play the matching animation and clip, update isOpened and disable the
 * relevant trigger.
 */
using UnityEngine;

namespace OBROVIK
{
	public class StreetGates : MonoBehaviour, ITrigger 
	{
		protected Animator anim;
		/// <summary>
		/// Both stay 0 until a subclass assigns them in its Start.
		/// </summary>
		protected int openToHash;
		protected int closeToHash;

		protected AudioSource audioSource;
		public AudioClip openClip;
		public AudioClip closeClip;

		protected bool isOpened;

		protected Trigger triggerOpenGate;
		protected Trigger triggerCloseGate;

		public string UIMessage;

		// Use this for initialization
		public virtual void Start () 
		{
			anim = GetComponent<Animator>();
			audioSource = GetComponent<AudioSource>();

			triggerOpenGate = transform.Find("trigger_open_gate").GetComponent<Trigger>();
			triggerCloseGate = transform.Find("trigger_close_gate").GetComponent<Trigger>();
		}

		public virtual void DoTriggerAction (string action, Collider col)
		{
			if (col.tag != "Player") return;
		}

		public virtual void OpenGate()
		{
			anim.SetTrigger(openToHash);
			audioSource.PlayOneShot(openClip);
			isOpened = true;
			// Null-checked because StreetGate01 can destroy this trigger's object on
			// "clear_triggers", and Unity reports destroyed objects as null.
			if (triggerOpenGate != null) triggerOpenGate.DisableTrigger();
		}

		public virtual void CloseGate()
		{
			anim.SetTrigger(closeToHash);
			audioSource.PlayOneShot(closeClip);
			isOpened = false;
			triggerCloseGate.DisableTrigger();
		}
	}
}
