/*
 * Central hub for game-wide state and events: other components subscribe to its events, and any
 * code raises one by calling the matching CallEvent method, so senders and listeners never
 * reference each other. Every raiser first checks for subscribers, which makes a raise with no
 * listeners a no-op. The status enum and the menu and cut-scene flags are only held here for
 * others to read and write; isGameOver is the one flag this class sets itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBROVIK
{
    public class GameManager : MonoBehaviour
    {
        public enum GameManagerStatus
        {
            MENU = 0,
            START_PLAY = 1,
            PLAYING = 2,
            CUTSCENE = 3,
            GAMEOVER = 4
        }

        public GameManagerStatus currentStatus;
        public delegate void GameManagerEventHandler();
        /// <summary>
        /// Unlike GameManagerEventHandler, these handlers receive the name of the cut scene being
        /// started or ended.
        /// </summary>
        public delegate void GameManagerCutSceneHandler(string cutSceneName);
        
        public bool isGameOver;
        public bool isMenuOn;
        public bool isCutScene;
        public string startCutSceneName = "cutscene01";

        #region Events

        public event GameManagerEventHandler MenuToggleEvent;
        public event GameManagerEventHandler CutSceneToggleEvent;
        public event GameManagerEventHandler RestartLevelEvent;
        public event GameManagerEventHandler GoToMenuSceneEvent;
        public event GameManagerEventHandler GameOverEvent;
        public event GameManagerCutSceneHandler PlayCutSceneEvent;
        public event GameManagerCutSceneHandler CutSceneEndEvent;

        public void CallEventMenuToggle()
        {
            if (MenuToggleEvent != null) MenuToggleEvent();
        }

        public void CallEventRestartLevel()
        {
            if (RestartLevelEvent != null) RestartLevelEvent();
        }

        public void CallEventGoToMenuScene()
        {
            if (GoToMenuSceneEvent != null) GoToMenuSceneEvent();
        }

        public void CallEventPlayCutScene(string cutSceneName)
        {
            if (PlayCutSceneEvent != null) PlayCutSceneEvent(cutSceneName);
        }

        public void CallEventCutSceneEnd(string cutSceneName)
        {
            if (CutSceneEndEvent != null) CutSceneEndEvent(cutSceneName);
        }

        public void CallCutSceneToggleEvent()
        {
            if (CutSceneToggleEvent != null) CutSceneToggleEvent();
        }

        public void CallEventGameOver()
        {
            // isGameOver is set only when at least one handler is subscribed; with none, the call
            // changes nothing, the flag included.
            if (GameOverEvent != null)
            {
                isGameOver = true;
                GameOverEvent();
            }
        }
        #endregion
    }
}
