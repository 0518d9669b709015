/*
 * Keeps a locked flag that flips on every menu toggle and every cutscene toggle event. The flag is
 * applied every frame: locked hides the cursor and locks it, and unlocked frees and shows it.
 */
using UnityEngine;

namespace OBROVIK {
  public class GameManagerToggleCursor : MonoBehaviour {

    private GameManager gameManager;
    /// <summary>
    /// Starts true, so play begins with the cursor locked and hidden.
    /// </summary>
    private bool isCursorLocked = true;

    void Update() {
      // Because the flag is reapplied every frame, any other change to Cursor state is overwritten
      // on the next frame.
      CheckIfCursorShouldBeLocked();
    }

    void OnEnable() {
      SetInitialReferences();
      gameManager.MenuToggleEvent += new GameManager.GameManagerEventHandler(ToggleCursorState);
      gameManager.CutSceneToggleEvent += new GameManager.GameManagerEventHandler(ToggleCursorState);
    }

    void OnDisable() {
      gameManager.MenuToggleEvent -= new GameManager.GameManagerEventHandler(ToggleCursorState);
      gameManager.CutSceneToggleEvent -= new GameManager.GameManagerEventHandler(ToggleCursorState);
    }

    void SetInitialReferences() {
      gameManager = GetComponent<GameManager>();
    }

    void ToggleCursorState() {
      isCursorLocked = !isCursorLocked;
    }

    void CheckIfCursorShouldBeLocked() {
      
      if (isCursorLocked) {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
      }
      else {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
      }
    }


  }
}
