/*
 * Pauses and resumes the game on each menu toggle event by flipping Time.timeScale between 0 and
 * 1. A local flag tracks the state and starts unpaused.
 */
using UnityEngine;

namespace OBROVIK {
  public class GameManagerToggleEvent : MonoBehaviour {

    private GameManager gameManager;
    private bool isPaused;
    public PlayerMaster playerMaster;

    void OnEnable() {
      SetInitialReferences();
      gameManager.MenuToggleEvent += new GameManager.GameManagerEventHandler(TogglePause);
    }

    void OnDisable() {
      gameManager.MenuToggleEvent -= new GameManager.GameManagerEventHandler(TogglePause);
    }

    void SetInitialReferences() {
      gameManager = GetComponent<GameManager>();
    }

    void TogglePause() {
      if (isPaused) {
        Time.timeScale = 1f;
        isPaused = false;
      }
      else {
        // At a scale of 0, Time.deltaTime is 0 but Update still runs, so Escape can still toggle
        // back.
        Time.timeScale = 0f;
        isPaused = true;
      }
    }
  }
}
