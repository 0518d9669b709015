/*
 * Handles the main menu buttons: each plays a click through the object's AudioSource, then either
 * loads build index 1 or quits the application, a call the Unity editor ignores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBROVIK {
  public class MainMenu : MonoBehaviour {
    public AudioClip clickClip;
    private AudioSource audioSource;


    void OnEnable() {

      if (audioSource == null) {
        audioSource = GetComponent<AudioSource>();
      }

    }




    public void PlayGame() {
     audioSource.PlayOneShot(clickClip);
      SceneManager.LoadScene(1);
    }

    public void ExitGame() {
      audioSource.PlayOneShot(clickClip);
      Application.Quit();
    }
  }
}
