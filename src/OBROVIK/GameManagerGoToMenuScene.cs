/*
 * Handles the GameManager's go-to-menu event, which it subscribes to in OnEnable and drops in
 * OnDisable. It resets the time scale, which a pause can leave at 0, and loads build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBROVIK {
  public class GameManagerGoToMenuScene : MonoBehaviour {


    private GameManager gameManager;

    void OnEnable() {
      SetInitialReferences();
      gameManager.GoToMenuSceneEvent += new GameManager.GameManagerEventHandler(GoToMenuScene);
    }

    void OnDisable() {
      gameManager.GoToMenuSceneEvent -= new GameManager.GameManagerEventHandler(GoToMenuScene);
    }

    void SetInitialReferences() {
      gameManager = GetComponent<GameManager>();
    }

    void GoToMenuScene() {
      Time.timeScale = 1f;
      SceneManager.LoadScene(0);
    }


  }
}
