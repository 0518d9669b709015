/*
 * Drives a flying creature's Animator and AudioSource, both cached in Start from the same
 * GameObject, so the other methods need Start to have run first. Callers fire intro, idle and
 * attack triggers. Animation events come back through OnAnimationEvent, which starts the flight
 * loop and passes progress on to the scene listener. SetSceneListener must be called before any
 * intro or attack event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace OBROVIK
{
    public class Fly : MonoBehaviour
    {
        private Animator anim;
        private AudioSource audioSource;

        public AudioClip attackClip;
        public AudioClip flyClip;

        private IScene sceneListener;

        void Start()
        {
            anim = GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
        }

        // Show
        public void PlayIntro()
        {
            this.anim.SetTrigger("intro");
        }

        public void Idle()
        {
            anim.SetTrigger("idle");
            audioSource.Pause();
        }

        // Attack
        public void Attack()
        {
            anim.SetTrigger("attack");
        }

        // After the attack, start flying
        public void StartFly()
        {
            // Nothing in this class sets the flag back to false.
            anim.SetBool("flying", true);
            audioSource.Play();
        }

        // Hide
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        // Show
        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void SetParentTransform(Transform parentTransform)
        {
            // The world pose is copied before parenting, so the fly sits exactly on the parent's
            // pose with no local offset.
            transform.rotation = parentTransform.rotation;
            transform.position = parentTransform.position;

            transform.parent = parentTransform;
        }

        public void SetSceneListener(IScene iScene)
        {
            sceneListener = iScene;
        }

        public void OnAnimationEvent(string action)
        {
            // These strings come from animation event keys; unknown ones are ignored.
            switch (action)
            {
                case "blowfly_intro_done":
                    StartFly();
                    sceneListener.DoAction(action);
                    break;
                case "blowfly_attack":
                    sceneListener.DoAction(action);
                    break;
                case "blowfly_attack_done":
                    StartFly();
                    sceneListener.DoAction(action);
                    break;
                case "do_attack":
                    // Layers the attack sound over the flight audio without notifying the
                    // listener.
                    audioSource.PlayOneShot(attackClip);
                    break;
                default:
                    break;
            }
        }

        public void Wait()
        {

        }

        public void Resume()
        {
        }
    }
}
