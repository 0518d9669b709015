/*
 * Raises the GameManager's game over event when the O key is released, for testing.
 */
using UnityEngine;

namespace OBROVIK {
  public class TestGameOver : MonoBehaviour {

    void Start() {

    }

    void Update() {

      //testmode
      if (Input.GetKeyUp(KeyCode.O)) {
        GetComponent<GameManager>().CallEventGameOver();
      }
    }
  }
}
