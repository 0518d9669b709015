/*
 * Jitters the object's local position each frame to a random point within a sphere of the given
 * amplitude, then after the given duration restores the position captured in Start. A shake
 * requested while one is running is ignored, so its amplitude and duration are dropped.
 */
using UnityEngine;

namespace OBROVIK {
  public class CameraShake : MonoBehaviour {

    Vector3 initialPos;
    float amplitude = 0.1f;
    float duration = 0.5f;
    bool isShaking;

    void Start() {
      initialPos = transform.localPosition;
    }

    public void StartShake(float amp, float dur) {
      if (isShaking == true) return;
      isShaking = true;
      amplitude = amp;
      duration = dur;
      Invoke("StopShaking", duration);
    }

    public void StopShaking() {
      isShaking = false;
      transform.localPosition = initialPos;
    }

    void Update() {
      if (isShaking == true) { // constantly change the position of this camera by amplitude
        transform.localPosition = initialPos + Random.insideUnitSphere * amplitude;
      }
    }



  }
}
