/*
 * A stationary enemy behind a window that appears when the player enters its trigger and shoots
 * from there. Entering turns the window's emission yellow and calls Show after 0.5 s. Leaving
 * hides the enemy and turns the light off after 0.3 s, or cancels Show if it is still pending.
 * While shown and alive, Update turns the model towards the player and starts an attack when the
 * player is in sight; the animation's do_attack event deals damage and sets wait, which blocks the
 * next attack until fireRate seconds pass. Die runs its own death sequence without calling
 * Enemy.Die.
 */
using UnityEngine;

namespace OBROVIK
{
    public class M04 : Enemy, ITrigger
    {
        public float fireRate;
        public AudioClip shoutClip;

        private bool isShown;
        private bool wait;
        private float timeElapsed;

        private Material emissiveMat;

        private Transform model;
        private Transform weaponMesh;

        private int showToHash = Animator.StringToHash("Show");
        private int hideToHash = Animator.StringToHash("Hide");

        public override void Start()
        {
            transform.Find("trigger").GetComponent<Trigger>().Setup(this, false);

            model = Util.FindChild(transform, "model");
            rootBone = Util.FindChild(model, "m04_root");
            weaponMesh = Util.FindChild(rootBone, "m04_weapon_mesh");
            fliesPS = Util.FindChild(model.Find("m04_root"), "flies_ps").GetComponent<ParticleSystem>();
            bloodSplattersPS = transform.Find("blood_ps").GetComponent<BloodSplatterPS>();
            emissiveMat = transform.Find("window_ref").Find("emission_mesh").GetComponent<Renderer>().material;
            
            base.Start();
        }

        public override void Update()
        {
            if (!isShown || isDead) return;

            if (wait)
            {
                // wait counts up to fireRate, e.g. fireRate 1.5 at 60 fps takes about 90 frames,
                // then clears and resets the timer.
                timeElapsed += Time.deltaTime;
                if (timeElapsed >= fireRate)
                {
                    wait = false;
                    timeElapsed = 0f;
                }
            }
            else
            {
                model.LookAt(playerMaster.transform);

                if (IsPlayerOnSight(model.position, model.TransformDirection(Vector3.forward) * 1000f))
                {
                    if (!isAttacking)
                    {
                        ResetBools();
                        isAttacking = true;
                        anim.SetTrigger(attackToHash);
                    }
                }
            }
        }

        public override void OnAnimationEvent(string action)
        {
            switch (action)
            {
                case "do_attack":
                    playerMaster.CallEventPlayerHealthDeduction(attackPower);
                    wait = true;
                    break;
                case "attack_done":
                    isAttacking = false;
                    break;
                case "hit_done":
                    isHitting = false;
                    break;
            }
        }

        public void Show()
        {
            // Show sets wait, so the first shot also waits fireRate seconds.
            wait = true;
            anim.SetTrigger(showToHash);
            isShown = true;

            audioSource.PlayOneShot(shoutClip);
        }

        public void Hide()
        {
            anim.SetTrigger(hideToHash);
            isShown = false;
        }

        public override void Die()
        {
            // Resets the aim so the model faces the same way as its root before the death
            // animation.
            model.rotation = transform.rotation;
            anim.SetTrigger(dieToHash);

            var noise = fliesPS.noise;
            // Noise strength becomes random between two constants, 10 and -10, which scatters the
            // flies as the system stops.
            noise.strength = new ParticleSystem.MinMaxCurve(10f, -10f);
            fliesPS.Stop();

            weaponMesh.GetComponent<MeshCollider>().enabled = true;
            Rigidbody hWeapon = weaponMesh.GetComponent<Rigidbody>();
            hWeapon.isKinematic = false;
            hWeapon.AddForce(weaponMesh.up * 290f);
            hWeapon.AddTorque(weaponMesh.forward * 3000f);

            playerMaster.CallEventPlayerSetScore(scorePoints);

            if (dropItem != null)
            {
                dropItem.transform.parent = null;
                dropItem.gameObject.SetActive(true);
                dropItem.Spawn();
            }
            isDead = true;
            // The loose weapon and the model are removed after 2 s and 6 s; this object itself
            // stays.
            Destroy(weaponMesh.gameObject, 2f);
            Destroy(model.gameObject, 6f);
            isDead = true;
        }

        #region ITrigger

        public void DoTriggerAction(string action, Collider col)
        {
            // Only colliders tagged Player count. The enter action shows the enemy, and any other
            // action is treated as leaving.
            if (col.tag != "Player") return;
            
            if (action == "enter_show_hide_m04")
            {
                if (!isShown && !isDead)
                {
                    // CancelInvoke cancels every pending Invoke on this component, so a light-off
                    // queued by an earlier exit cannot dim the window after a re-entry. Invoke
                    // finds Show and TurnLightsOff by name, so renaming either breaks these calls
                    // without a compile error.
                    CancelInvoke();
                    TurnLightsOn();
                    Invoke("Show", 0.5f);
                }
            }
            else
            {
                if (isShown && !isDead)
                {
                    model.rotation = transform.rotation;
                    CancelInvoke();
                    Invoke("TurnLightsOff", 0.3f);
                    Hide();
                }
                else if (!isDead)
                {
                    // Left before the delayed Show ran: it is cancelled and the lights go off.
                    CancelInvoke();
                    TurnLightsOff();
                }
            }
        }
        #endregion

        private void TurnLightsOn()
        {
            emissiveMat.SetColor("_EmissionColor", Color.yellow);
        }

        private void TurnLightsOff()
        {
            emissiveMat.SetColor("_EmissionColor", Color.black);
        }
    }
} // namespace OBROVIK
