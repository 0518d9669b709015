/*
 * A trigger volume that reports player entries and all exits to the listener set by Setup,
 * prefixing its action with enter_ or exit_. On entry it can activate its linked triggers and
 * deactivate itself, so one volume can hand off to the next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OBROVIK {
  public class Trigger : MonoBehaviour {
    public string action = string.Empty;
    public List<Trigger> triggersToEnable;
    public bool disableOnEnter;

    private bool enableTriggers;
    private ITrigger listener;
    public enum TriggerAction {
      ENTER,
      EXIT
    }

    void Start() {
      
    }

    void Update() {
      
    }

    /// <summary>
    /// Must run before any contact, since both trigger callbacks call listener. The linked triggers
    /// are activated on entry only when the second argument is true.
    /// </summary>
    public void Setup(ITrigger source, bool enableBindedTriggers = false) {
      listener = source;
      enableTriggers = enableBindedTriggers;
    }

    public void EnableTriggers() {
      foreach (Trigger t in triggersToEnable) {
        if (t != null) t.EnableTrigger();
      }
    }

    void OnTriggerEnter(Collider col) {
      if (col.tag != "Player") return;

      listener.DoTriggerAction("enter_" + action, col);

      if(enableTriggers == true) EnableTriggers();
      if (disableOnEnter == true) DisableTrigger();
    }

    public void EnableTrigger() {
      gameObject.SetActive(true);
      GetComponent<BoxCollider>().enabled = true; // just make sure
    }

    public void DisableTrigger() {
      GetComponent<BoxCollider>().enabled = false;
      gameObject.SetActive(false);
      
    }
    

    void OnTriggerExit(Collider col) {
      // Unlike entry, exit is reported for every collider, so each listener must check the tag
      // itself, as SwarmTrigger does.
      listener.DoTriggerAction("exit_" + action, col);
    }
  }
}
