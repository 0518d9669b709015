/*
 * Tests of the HUD and pickups: the rolling score and ammo counters, the bladder value with its
 * timed drain, limits and bar display, and items that enemies drop or that are spawned at the
 * player. Piss reads the PlayerPiss component on Player. Drop instantiates an item prefab from
 * Resources and enters it at once so it is picked up.
 */
using UnityEngine;
using Xunit;

namespace OBROVIK.Tests
{
    public class HudTests : LevelTest
    {
        static PlayerPiss Piss
        {
            get { return Get<PlayerPiss>("Player"); }
        }

        static GameObject Drop(string prefab)
        {
            // Items are placed at (3, 0, 3); the enter command uses the instance's name, which
            // carries the "(Clone)" suffix Unity adds.
            GameObject item = (GameObject)Object.Instantiate(Resources.Load(prefab), new Vector3(3, 0, 3), Quaternion.identity);
            Run("enter " + item.name);
            return item;
        }

        [Fact]
        public void TheScoreCounterRollsToTheNewTotalAfterABrokenProp()
        {
            Play();
            // Shooting the plant scores 5; at 1 second the counter is still rolling, and by 1.5 it
            // reads 000005.
            Run("look plant", "key Mouse0", "wait 1");
            Assert.NotEqual("000005", Shown("HUD/score_counter"));
            Run("wait 0.5");
            Assert.Equal("000005", Shown("HUD/score_counter"));
        }

        [Fact]
        public void CountersCarryForwardAndBorrowBackward()
        {
            Play();
            Player.CallEventPlayerSetScore(12);
            Run("wait 3.5");
            Assert.Equal("000012", Shown("HUD/score_counter"));
            // After the display is forced to 99, setting score 5 shows 000104, so the counter adds
            // the change to the value it displays.
            Get<UICounter>("HUD/score_counter").SetValue("99", true);
            Player.CallEventPlayerSetScore(5);
            Run("wait 2.5");
            Assert.Equal("000104", Shown("HUD/score_counter"));

            UICounter ammo = Get<UICounter>("HUD/current_ammo_counter");
            // Going from 12 to 11, the last roll's valB sits 30 units below valA a tenth of a
            // second in.
            ammo.SetValue("12", true);
            ammo.SetValue("11");
            Run("wait 0.1");
            Transform last = Find("HUD/current_ammo_counter/roll2").transform;
            Assert.Equal(last.Find("valA").GetComponent<RectTransform>().anchoredPosition.y - 30, last.Find("valB").GetComponent<RectTransform>().anchoredPosition.y, 3);
            // Each row gives start, target and expected text: 100 to 99 borrows, 12 to 12 stays,
            // and results pad to three digits.
            foreach (string[] roll in new[] { new[] { "100", "99", "099" }, new[] { "10", "5", "005" }, new[] { "12", "12", "012" }, new[] { "12", "10", "010" } })
            {
                ammo.SetValue(roll[0], true);
                ammo.SetValue(roll[1]);
                Run("wait 2.5");
                Assert.Equal(roll[2], Shown("HUD/current_ammo_counter"));
            }

            // A counter built at runtime with two rolls, each holding valA and valB texts, and set
            // up with 7 shows 07: its width follows the roll count.
            UICounter early = new GameObject("early_counter").AddComponent<UICounter>();
            for (int i = 0; i < 2; i++)
            {
                GameObject roll = new GameObject("roll" + i);
                roll.transform.parent = early.transform;
                roll.AddComponent<UICounterRoll>();
                foreach (string val in new[] { "valA", "valB" })
                {
                    GameObject text = new GameObject(val);
                    text.transform.parent = roll.transform;
                    text.AddComponent<UnityEngine.UI.Text>();
                    text.AddComponent<RectTransform>();
                }
            }
            early.Setup(new UICounterProperties { value = "7" });
            Run("wait 0.02");
            Assert.Equal("07", Shown("early_counter"));
        }

        [Fact]
        public void TheBladderDrainsFiveAfterThreeSecondsThenEveryThirteenOnItsBars()
        {
            Play();
            // At 2.8 seconds the bladder is still 50, and at 3 it drops to 45, lighting the last
            // four of the ten bars.
            Run("wait 2.8");
            Assert.Equal(50, Piss.playerPiss);
            Run("wait 0.2");
            Assert.Equal(45, Piss.playerPiss);
            string[] bars = new string[10];
            for (int i = 0; i < 10; i++) bars[i] = Get<UnityEngine.UI.RawImage>("HUD/piss_bars/bar" + i).texture.name;
            Assert.Equal(new[] { "bar_off", "bar_off", "bar_off", "bar_off", "bar_off", "bar_off", "bar_on", "bar_on", "bar_on", "bar_on" }, bars);

            // The next drop of 5 comes 13 seconds after the first: still 45 at 15.8 seconds, 40 at
            // 16.
            Run("wait 12.8");
            Assert.Equal(45, Piss.playerPiss);
            Run("wait 0.2");
            Assert.Equal(40, Piss.playerPiss);
        }

        [Fact]
        public void TheBladderStaysBetweenZeroAndAHundred()
        {
            Play();
            // Draining from 3 stops at 0, and a wine bottle picked up at 95 stops at 100.
            Piss.playerPiss = 3;
            Run("wait 3");
            Assert.Equal(0, Piss.playerPiss);

            Piss.playerPiss = 95;
            Drop("item_wine_bottle");
            Assert.Equal(100, Piss.playerPiss);
        }

        [Fact]
        public void ADeadEnemyDropsAnItemAndPickedUpItemsSoundAndGiveAmmoBladderOrFuel()
        {
            Play();
            GameObject m03 = Find("chophouse/m03");
            // The M03's drop item starts inactive; a one point head kill activates it, detaches it
            // and makes its rigidbody non-kinematic.
            Item dropped = m03.GetComponent<M03>().dropItem;
            Assert.False(dropped.gameObject.activeSelf);
            Hit(m03, "m03_head", 1);
            Assert.True(dropped.gameObject.activeSelf);
            Assert.Null(dropped.transform.parent);
            Assert.False(dropped.GetComponent<Rigidbody>().isKinematic);

            // Picking the item up destroys it and plays its pickup clip as the first sound.
            Run("enter " + dropped.name);
            Assert.True(dropped == null);
            AudioSource sound = Get<AudioSource>("Player");
            Assert.Equal(dropped.pickupAudio, sound.played[0]);

            // Shells add 6 ammo, a carboy adds 30 bladder and a canister adds 50 fuel, each with
            // its own pickup clip, in that order.
            int shells = Player.GetComponentInChildren<Shotgun>().totalAmmo;
            Drop("item_shells");
            Assert.Equal(shells + 6, Player.GetComponentInChildren<Shotgun>().totalAmmo);
            int piss = Piss.playerPiss;
            Drop("item_wine_carboy");
            Assert.Equal(piss + 30, Piss.playerPiss);
            float fuel = Player.GetComponentInChildren<Chainsaw>().fuel;
            Drop("item_gas_canister");
            Assert.Equal(fuel + 50, Player.GetComponentInChildren<Chainsaw>().fuel);
            Assert.Equal(new[] { "item_shells_pickup", "item_wine_carboy_pickup", "item_gas_canister_pickup" },
                sound.played.GetRange(1, 3).ConvertAll(c => c.name));
        }
    }
}
