/*
 * Reloads the active scene by name when the GameManager raises its restart event. Time.timeScale
 * is global and survives scene loads, so it is reset to 1 first; otherwise a paused game would
 * restart frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBROVIK {
  public class GameManagerRestartLevel : MonoBehaviour {

    private GameManager gameManager;

    void OnEnable() {
      SetInitialReferences();
      gameManager.RestartLevelEvent += new GameManager.GameManagerEventHandler(RestartLevel);
    }

    void OnDisable() {
      gameManager.RestartLevelEvent -= new GameManager.GameManagerEventHandler(RestartLevel);
    }

    void SetInitialReferences() {
      gameManager = GetComponent<GameManager>();
    }


    private void RestartLevel() {
      string sceneName = SceneManager.GetActiveScene().name;
      Time.timeScale = 1f;
      SceneManager.LoadScene(sceneName);
    }

  }
}
