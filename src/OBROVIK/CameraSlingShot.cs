/*
 * Pushes the object back by power along its local z axis, then moves it linearly back to its
 * pre-sling world position over dur seconds. Calls made while a sling is running are ignored.
 */
using UnityEngine;

namespace OBROVIK {
  public class CameraSlingShot : MonoBehaviour {
    bool isSlinging;
    Vector3 initialPos;
    Vector3 fromPosition;
    float startTime;
    float duration;

    public void Sling(float power, float dur) {
      if (isSlinging == true) return;

      isSlinging = true;
      initialPos = transform.position;
      startTime = Time.time;
      duration = dur;
      transform.Translate(0, 0, -power);
      fromPosition = transform.position;
    }

    void Start() {
      
    }

    void Update() {
      if (isSlinging == false) return;

      // After dur seconds this ratio passes 1. Vector3.Lerp clamps it to 1, so the position then
      // equals initialPos and the check below ends the sling.
      float percentComplete = (Time.time - startTime) / duration;

      transform.position = Vector3.Lerp(fromPosition, initialPos, percentComplete);

      if (transform.position == initialPos) {
        isSlinging = false;
      }
    }
  }
}
