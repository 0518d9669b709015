/*
 * Makes every SwarmMonsters child swarm when the player enters any Trigger under
 * triggers_container. Start registers this object as each trigger's listener and sets each trigger
 * to disable itself on entry, so each fires once.
 */
using UnityEngine;

namespace OBROVIK {
  public class SwarmTrigger : MonoBehaviour, ITrigger {
    SwarmMonsters [] swarms;
    Trigger [] triggers;

    void Start() {

      triggers = transform.Find("triggers_container").GetComponentsInChildren<Trigger>();
      foreach (Trigger t in triggers) {
        t.Setup(this);
        t.disableOnEnter = true;
      }
      swarms = GetComponentsInChildren<SwarmMonsters>();


    }

    public void DoTriggerAction(string action, Collider col) {
      if (col.transform.tag != "Player") return;
      foreach (SwarmMonsters s in swarms) {
        s.Swarm();
      }

    }
  }
}
