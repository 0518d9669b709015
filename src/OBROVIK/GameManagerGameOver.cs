/*
 * Shows the game-over panel when the GameManager on the same GameObject raises its GameOver event.
 * The handler is added in OnEnable and removed in OnDisable, so a disabled component neither
 * reacts nor stays subscribed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBROVIK
{
    public class GameManagerGameOver : MonoBehaviour
    {

        private GameManager gameManager;

        public GameObject panelGameOver;

        #region Mono

        void OnEnable()
        {
            SetInitialReferences();
            gameManager.GameOverEvent += TurnOnGameOverPanel;
        }

        void OnDisable()
        {
            gameManager.GameOverEvent -= TurnOnGameOverPanel;
        }
        #endregion

        #region Methods

        void SetInitialReferences()
        {
            // GetComponent searches only this GameObject; without a GameManager here, the
            // subscription in OnEnable throws.
            gameManager = GetComponent<GameManager>();
        }

        void TurnOnGameOverPanel()
        {
            if (panelGameOver != null) panelGameOver.SetActive(true);
        }

        #endregion
    }
}
