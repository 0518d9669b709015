/*
 * Plays named cutscenes on GameManager events. Playing one sets the status to CUTSCENE,
 * deactivates the Character-tagged objects collected on the first enable, blanks the player's
 * message UI, deactivates the player and starts the CutScene. Ending one moves the player to the
 * scene's stored pose, reactivates the player and the characters, ends the CutScene and sets
 * START_PLAY, which GameManagerToggleMenu then turns into PLAYING. Pressing Escape during a
 * cutscene ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace OBROVIK {
  public class GameManagerToggleCutScene : MonoBehaviour {
    private GameManager gameManager;
    public PlayerMaster playerMaster;
    private List<GameObject> enemies;
    public CutScene [] cutscenes;
    private Hashtable cutsceneList;
    private SceneObject currentCutScene;
    private string sceneName;


    void Start() {
      // gameManager is set in OnEnable, which Unity runs before Start. If the manager starts in
      // CUTSCENE status, its start cutscene is raised as an event here.
      if (gameManager != null && gameManager.currentStatus == GameManager.GameManagerStatus.CUTSCENE) {
        sceneName = gameManager.startCutSceneName;
        gameManager.CallEventPlayCutScene(sceneName);
      }
    }

    void Update() {
      if (Input.GetKeyUp(KeyCode.Escape) && gameManager.currentStatus == GameManager.GameManagerStatus.CUTSCENE) {
        CutSceneEnd(currentCutScene.sceneName);
      }
    }

    void OnEnable() {
      SetInitialReferences();
      gameManager.PlayCutSceneEvent += new GameManager.GameManagerCutSceneHandler(PlayCutScene);
      gameManager.CutSceneEndEvent += new GameManager.GameManagerCutSceneHandler(CutSceneEnd);
    }

    void OnDisable() {
      gameManager.PlayCutSceneEvent -= new GameManager.GameManagerCutSceneHandler(PlayCutScene);
      gameManager.CutSceneEndEvent -= new GameManager.GameManagerCutSceneHandler(CutSceneEnd);
    }

    void SetInitialReferences() {
      // Each cache is filled only once, so re-enabling does not rescan. FindGameObjectsWithTag
      // returns only active objects, so characters that are inactive at this point are never
      // toggled.
      if (enemies == null) {
        enemies = new List<GameObject>();
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Character")) {
          enemies.Add(g);
        }
      }

      if (gameManager == null) {
        gameManager = GetComponent<GameManager>();
      }

      if (cutsceneList == null) {
        cutsceneList = new Hashtable();
        foreach (CutScene cutscene in cutscenes) {
          // Keys are the CutScene objects' names; Hashtable.Add throws if two cutscenes share a
          // name.
          cutsceneList.Add(cutscene.name, cutscene);
        }
      }
    }

    void PlayCutScene(string sn) {
      gameManager.currentStatus = GameManager.GameManagerStatus.CUTSCENE;
      sceneName = sn;
      // An unknown name gives null from the Hashtable, and reading sceneObject from it then
      // throws.
      currentCutScene = (cutsceneList[sceneName] as CutScene).sceneObject;
      //Then disable all enemy characters so they won't shoot player while in cutscene
      foreach (GameObject g in enemies) {
        g.SetActive(false);
      }

      //Show an empty menu so the player will have no control
      playerMaster.CallEventShowMessageUI(string.Empty);
      //then disable player
      playerMaster.gameObject.SetActive(false);
      (cutsceneList[sceneName] as CutScene).Play(null);
    }

    void CancelCutScene() {
      
    }


    void CutSceneEnd(string sn) {
      // The lookup uses the stored sceneName, not the sn argument, so this ends the scene that was
      // last played.
      currentCutScene = (cutsceneList[sceneName] as CutScene).sceneObject;
      playerMaster.MoveTo(currentCutScene.playerPosition, currentCutScene.playerRotation);
      playerMaster.gameObject.SetActive(true);
      (cutsceneList[currentCutScene.sceneName] as CutScene).End(null);
      foreach (GameObject g in enemies) {
        g.SetActive(true);
      }

      // Escape does not open the menu until GameManagerToggleMenu turns this status into PLAYING
      // on a later frame.
      gameManager.currentStatus = GameManager.GameManagerStatus.START_PLAY;
    }





  }


}
