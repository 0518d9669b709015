/*
 * Forwards every GameManager menu toggle event to the assigned PlayerMaster as a pause event, and
 * does nothing when no PlayerMaster is set. It subscribes in OnEnable and unsubscribes in
 * OnDisable.
 */
using UnityEngine;

namespace OBROVIK {
  public class GameManagerTogglePlayer : MonoBehaviour {

    private GameManager gameManager;
    public PlayerMaster playerMaster;


    void OnEnable() {
      SetInitialReferences();
      gameManager.MenuToggleEvent += new GameManager.GameManagerEventHandler(TogglePlayerController);
    }

    void OnDisable() {
      gameManager.MenuToggleEvent -= new GameManager.GameManagerEventHandler(TogglePlayerController);
    }

    void SetInitialReferences() {
      gameManager = GetComponent<GameManager>();
    }

    void TogglePlayerController() {     
      if (playerMaster != null) 
      playerMaster.CallEventPlayerPause();
    }
  }
}
