/*
 * Tests the in-app purchase path. Each test rebuilds a scene with scene() and calls
 * AndroidInApp.Purchase. It then checks the static flags isSuccess and inAppProgress, the
 * Controller's moneys and, on success, the moneys stored in the saved slot.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests
{
    using Assert = Xunit.Assert;

    public class PluginTests
    {
        // The Game prefab, a Controller with its Hold, and the store's AndroidInApp, started by one frame.
        static Controller scene()
        {
            // The prefs path is set before Engine.Reset and PlayerPrefs.DeleteAll, so every test
            // clears and writes one store that belongs to this class.
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "plugin-tests.prefs"));
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            GameObject game = Engine.Prefab("Game");
            game.AddComponent<Game>();
            // Registered before anything is started, since the single Engine.Step below starts the
            // Controller and the store together.
            Resources.Register("Game", game);
            GameObject go = new GameObject("Controller");
            go.AddComponent<Hold>();
            Controller controller = go.AddComponent<Controller>();
            new GameObject("Store").AddComponent<AndroidInApp>();
            Engine.Step();
            return controller;
        }

        [Fact]
        public void PurchaseEndsFailedWithoutCoins()
        {
            Controller controller = scene();
            int before = controller.moneys;
            // Set to true first, so the assertion below shows that Purchase itself cleared it.
            AndroidInApp.isSuccess = true;

            AndroidInApp.Purchase(Game.ios1MCoins);

            Assert.False(AndroidInApp.isSuccess);
            Assert.False(AndroidInApp.inAppProgress);
            // One more frame checks that no late step adds coins to the failed purchase.
            Engine.Step();
            Assert.Equal(before, controller.moneys);
        }

        [Fact]
        public void PurchaseTheTestMakesSucceedAddsCoinsAndSaves()
        {
            Controller controller = scene();
            int before = controller.moneys;
            AndroidInApp.Purchase(Game.ios300KCoins);

            // Reports success for the same product that Purchase started, which is what moves the
            // flags and the coins.
            GoogleIABManager.SucceedPurchaseForTest(Game.ios300KCoins);

            Assert.True(AndroidInApp.isSuccess);
            Assert.False(AndroidInApp.inAppProgress);
            Assert.Equal(before + 300000, controller.moneys);
            // The slot's saved JSON is decoded, so the test proves the coins were written to the
            // save and not only held in memory.
            Coder2 saved = new Coder2((Hashtable)MiniJSON.JsonDecode(Game.GetSlotData(Game.sharedGame.slot)));
            Assert.Equal(before + 300000, saved.DecodeInt("moneys"));
        }
    }
}
