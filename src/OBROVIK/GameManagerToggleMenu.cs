/*
 * Each frame it turns START_PLAY status into PLAYING; otherwise, while PLAYING, Escape opens or
 * closes the menu. A game over event also toggles the menu. Toggling flips the menu object's
 * active state and the manager's isMenuOn flag, then raises the menu toggle event that the pause,
 * cursor and player handlers listen to.
 */
using UnityEngine;

namespace OBROVIK {
  public class GameManagerToggleMenu : MonoBehaviour {

    private GameManager gameManager;
    public GameObject menu;

    void Start() {

    }

    void Update() {
      CheckForMenuToggleRequest();
    }

    void OnEnable() {
      SetInitialReferences();
      gameManager.GameOverEvent += new GameManager.GameManagerEventHandler(ToggleMenu);
    }

    void OnDisable() {
      gameManager.GameOverEvent -= new GameManager.GameManagerEventHandler(ToggleMenu);
    }

    void SetInitialReferences() {
      gameManager = GetComponent<GameManager>();
    }

    void CheckForMenuToggleRequest() {
      
      if (gameManager.currentStatus == GameManager.GameManagerStatus.START_PLAY) {
        gameManager.currentStatus = GameManager.GameManagerStatus.PLAYING;
        // Returning here means Escape is not checked in the frame of the switch to PLAYING.
        return;
      }
      if (Input.GetKeyUp(KeyCode.Escape) && gameManager.currentStatus == GameManager.GameManagerStatus.PLAYING) {
        ToggleMenu();
      }
    }

    void ToggleMenu() {
      if (menu != null) {
        menu.SetActive(!menu.activeSelf);
        gameManager.isMenuOn = !gameManager.isMenuOn;
        gameManager.CallEventMenuToggle();
      }
      else {
        Debug.LogWarning("you need to assign a UI game object to the ToggleMenu in the inspector");        
      }
    }
  }
}
