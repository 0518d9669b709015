/*
 * Checks the player's three weapons in the loaded level: the shotgun's firing, dry fire and reload
 * arithmetic, the chainsaw's fuel and reach, and the thrown canister's flight, explosion and
 * hand-back to the shotgun. Each test calls Play first to get past the opening cutscene, drives
 * input through typed commands, and raises animation clip events by hand with Event. Results are
 * read from weapon fields, the HUD counters' rolls, the clips each AudioSource has recorded and
 * the triggers recorded on the arms Animator.
 */
using UnityEngine;
using Xunit;

namespace OBROVIK.Tests
{
    public class WeaponTests : LevelTest
    {
        static Shotgun TheShotgun
        {
            get { return Player.GetComponentInChildren<Shotgun>(); }
        }

        /// <summary>
        /// Clip names as the weapon's AudioSource list holds them, so a test can compare the whole
        /// sequence against one exact array.
        /// </summary>
        static string[] Played(Component weapon)
        {
            return weapon.GetComponent<AudioSource>().played.ConvertAll(c => c.name).ToArray();
        }

        [Fact]
        public void TheShotgunFiresPelletsIntoThePropInFrontAndCountsTheShell()
        {
            Play();
            Run("look plant", "key Mouse0", "wait 0.5");

            // The level starts the shotgun at 6 loaded and 12 in reserve, as the first reload in
            // the refusal test shows, so one shot leaves 6 - 1 = 5, which the three-roll ammo
            // counter shows as 005.
            Assert.Equal(5, TheShotgun.ammo);
            Assert.Equal("005", Shown("HUD/current_ammo_counter"));
            Assert.Equal(new[] { "shotgun_fire" }, Played(TheShotgun));
            Assert.Contains("fire", Arms.triggers);
            Assert.False(Get<MeshRenderer>("plant").enabled);
            Assert.Equal(20, Get<ParticleSystem>("plant/debris_ps").emitted);
        }

        [Fact]
        public void AnEmptyShotgunDryFiresAndTheReloadClipPlaysTheBarrels()
        {
            Play();
            // With the magazine emptied directly, Mouse0 is a dry fire: ammo stays at 0 and only
            // the dry-fire clip plays.
            TheShotgun.ammo = 0;
            Run("key Mouse0");
            Assert.Equal(0, TheShotgun.ammo);

            // With 0 loaded and 12 in reserve, a reload moves 6 in and leaves 12 - 6 = 6, so both
            // counters read 006.
            Run("key R");
            Assert.Equal(6, TheShotgun.ammo);
            Assert.Equal(6, TheShotgun.totalAmmo);
            Assert.Equal(("006", "006"), (Shown("HUD/current_ammo_counter"), Shown("HUD/total_ammo_counter")));
            Assert.Contains("reload", Arms.triggers);
            // The reload clip's events are sent in clip order; each plays its own sound, and the
            // two barrel events also play the shotgun's Animation, which do_reload does not.
            Event(Arms, "open_barrels");
            Event(Arms, "do_reload");
            Event(Arms, "close_barrels");
            Assert.Equal(new[] { "shotgun_dry_fire", "shotgun_open_barrels", "shotgun_do_reload", "shotgun_close_barrels" },
                Played(TheShotgun));
            Assert.Equal(new[] { "open_barrels", "close_barrels" }, TheShotgun.GetComponent<Animation>().played);
        }

        [Fact]
        public void AReloadIsRefusedWhenFullOrWithoutReserveAndTakesWhatIsLeft()
        {
            Play();
            // A full magazine refuses the reload, so 6 loaded and 12 in reserve stay as they were.
            Run("key R");
            Assert.Equal((6, 12), (TheShotgun.ammo, TheShotgun.totalAmmo));

            TheShotgun.ammo = 2;
            TheShotgun.totalAmmo = 0;
            // An empty reserve refuses it as well.
            Run("key R");
            Assert.Equal((2, 0), (TheShotgun.ammo, TheShotgun.totalAmmo));

            TheShotgun.totalAmmo = 3;
            // A reserve smaller than the gap is taken whole: 2 + 3 = 5 loaded, still under 6, and
            // the reserve drops to 0.
            Run("key R");
            Assert.Equal((5, 0), (TheShotgun.ammo, TheShotgun.totalAmmo));
        }

        [Fact]
        public void TheChainsawBurnsFuelAndCutsWithinOneUnit()
        {
            Play();
            // Switching first sets the arms' hide trigger; the swap is checked after the
            // mount_weapon event, with the chainsaw on chainsaw_mount and the shotgun disabled
            // under WeaponsContainer.
            Run("key Alpha2");
            Assert.Contains("hide", Arms.triggers);
            Event(Arms, "mount_weapon");
            Chainsaw chainsaw = Player.GetComponentInChildren<Chainsaw>();
            Assert.Equal("chainsaw_mount", chainsaw.transform.parent.name);
            Assert.Equal("WeaponsContainer", TheShotgun.transform.parent.name);
            Assert.False(TheShotgun.enabled);

            float fuel = chainsaw.fuel;
            // From the first spot the plant survives 0.2 s of cutting; the second spot is within
            // reach and, with the button still held, the cut breaks it.
            Run("move -5 0.5 8.5", "look plant", "hold Mouse0", "wait 0.2");
            Assert.True(Get<MeshRenderer>("plant").enabled);
            Run("move -5 0.5 9.2", "look plant", "wait 0.2", "release Mouse0");
            Assert.False(Get<MeshRenderer>("plant").enabled);
            // Over a unit of fuel burns across the 0.4 s of cutting, and the chainsaw_spin state
            // is left at speed 4.
            Assert.True(chainsaw.fuel < fuel - 1);
            Assert.Equal(4, chainsaw.GetComponent<Animation>()["chainsaw_spin"].speed);
            // The ammo counter shows remaining fuel rounded to three digits, so 57.6 fuel reads
            // 058, while the reserve counter shows ---.
            Assert.Equal(Mathf.Round(chainsaw.fuel).ToString("000"), Get<UICounter>("HUD/current_ammo_counter").GetValue());
            Assert.Equal("---", Shown("HUD/total_ammo_counter"));
        }

        [Fact]
        public void TheCanisterIsThrownExplodesOnPropsAndEnemiesThenTheWeaponComesBack()
        {
            Play();
            Run("key G");
            Event(Arms, "mount_weapon");
            Canister canister = Player.GetComponentInChildren<Canister>();
            Assert.Equal("chainsaw_mount", canister.transform.parent.name);
            // One more frame runs with the canister mounted before the throw is input.
            Engine.Frame();

            // Throwing unparents the canister at the player's shoot point and applies one force of
            // magnitude 1000, checked to three decimals.
            Run("key Mouse0");
            Assert.Null(canister.transform.parent);
            Assert.Equal(Player.GetShootFrom().position, canister.transform.position);
            Assert.Equal(1000f, canister.GetComponent<Rigidbody>().forces[0].magnitude, 3);
            ParticleSystem plantDebris = Get<ParticleSystem>("plant/debris_ps");
            // At 0.9 s the canister is still whole and the plant untouched; by 0.9 + 2.2 = 3.1 s
            // it has hidden, played pressure then explode, broken the plant for 20 debris and
            // pushed the m03 enemy's head with an explosion force of 1000.
            Run("wait 0.9");
            Assert.True(canister.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(0, plantDebris.emitted);

            Run("wait 2.2");
            Assert.False(canister.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(new[] { "canister_pressure", "canister_explode" }, Played(canister));
            Assert.Equal(20, plantDebris.emitted);
            Assert.Contains(1000f, Util.FindChild(Find("chophouse/m03").transform, "m03_head").GetComponent<Rigidbody>().explosionForces);

            // The remount_weapon event makes the shotgun current again and sets it back on
            // shotgun_mount.
            Event(Arms, "remount_weapon");
            Assert.Equal(TheShotgun, Get<PlayerWeapon>("Player").currentWeapon);
            Assert.Equal("shotgun_mount", TheShotgun.transform.parent.name);
        }
    }
}
