/*
 * Shows a column of level images under pissBars, activating their parent on the first update and
 * hiding it again on request. UpdatePiss adds its argument to a running level and lights each
 * child whose rank from the bottom is at or below that level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBROVIK {
  public class CSCamUI : MonoBehaviour {
    public GameObject pissBars;
    public Texture levelOn;
    public Texture levelOff;
    public bool pissVisible;
    int currentPissLevel;
    // Use this for initialization
    void Start() {

    }

    public void ShowPiss() {
      if (pissVisible == true) return;

      pissVisible = true;
      pissBars.transform.parent.gameObject.SetActive(true);
    }

    public void UpdatePiss(int value) { // -1 reduce, 1 increase

      if (pissVisible == false) {
        ShowPiss();
      }
      currentPissLevel += value;

      // Ranks run from childCount for the first child down to 1 for the last. With 5 children and
      // level 2, the last two get levelOn and the first three levelOff. The level is not clamped:
      // a level at or below 0 lights none.
      int pissLevel = pissBars.transform.childCount;
      foreach (Transform p in pissBars.transform) { //go from top to bottom
        if (pissLevel <= currentPissLevel) {
          p.GetComponent<RawImage>().texture = levelOn;

        }
        else {
          p.GetComponent<RawImage>().texture = levelOff;
        }
        pissLevel--;
      }
    }

    public void HidePiss() {
      if (pissVisible == false) return;

      pissVisible = false;
      pissBars.transform.parent.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {

    }
  }
}
