/*
 * Drives a Controller in a hand-built scene and checks its saves, levels, skills, prices, ship
 * swaps and state changes through its public members and Messenger events. Each test builds its
 * scene with scene(), which resets the engine, registers the ship and quest prefabs and adds the
 * state components before Hold and Controller. started() also empties the prefs file and steps one
 * frame, so the controller begins a new game and writes slot 0. A static listener records each
 * Controller state event in heard, which scene() clears, so a test can compare the order of state
 * changes it caused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    using Assert = Xunit.Assert;

    public class ControllerTests
    {
        static Ship shipPrefab;
        /// <summary>
        /// Shared by all tests in the class; its contents stay per test because scene() clears it
        /// and the assembly turns off parallel test runs.
        /// </summary>
        static List<string> heard = new List<string>();

        /// <summary>
        /// Registered once for the class's lifetime and never removed; each lambda captures its own
        /// state name, since a foreach variable is fresh on every iteration.
        /// </summary>
        static ControllerTests()
        {
            foreach (string state in new[] { "Sail", "Port", "Quest", "Fail", "SelectDifficult" })
                Messenger<Controller>.AddListener("Controller" + state, c => heard.Add(state));
        }

        // A Sail-like scene: camera, the Controller with its Hold (states first, as a scene holds them),
        // the player's ship and a folder quest of two parts as children. Prefabs are registered under
        // their ResourceRef paths, as Coder2 loads them.
        static Controller scene(params Type[] states)
        {
            // Every scene uses the same prefs file, which is how the second scene in the save test
            // finds what the first one saved.
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "controller-tests.prefs"));
            Engine.Reset();
            heard.Clear();
            GameObject game = Engine.Prefab("Game");
            game.AddComponent<Game>();
            Resources.Register("Game", game);

            // The ship's cargoCapacity of 50 becomes the hold's capacity, as the save test
            // asserts.
            shipPrefab = prefab<Ship>("Ships/Sloop");
            shipPrefab.gameObject.AddComponent<Rigidbody>();
            shipPrefab.price = 1000;
            shipPrefab.life = 100;
            shipPrefab.cargoCapacity = 50;
            shipPrefab.model = child("Model", shipPrefab.gameObject);
            child("Trail", shipPrefab.gameObject).AddComponent<Trail>();

            // Two parts of 50 points each; with the folder itself, GetComponentsInChildren<Quest>
            // on the folder finds three quests.
            FolderQuest folder = prefab<FolderQuest>("Quests/Folder");
            for (int i = 0; i < 2; i++)
            {
                Quest part = prefab<Quest>("Quests/Part");
                part.points = 50;
                part.transform.parent = folder.transform;
            }

            GameObject cam = new GameObject("Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraOperator>();

            GameObject go = new GameObject("Controller");
            foreach (Type t in states)
                go.AddComponent(t);
            go.AddComponent<Hold>();
            Controller controller = go.AddComponent<Controller>();
            ((Ship)UnityEngine.Object.Instantiate(shipPrefab)).transform.parent = go.transform;
            ((FolderQuest)UnityEngine.Object.Instantiate(folder)).transform.parent = go.transform;
            return controller;
        }

        /// <summary>
        /// The ResourceRef path and the Resources key are the same string, so anything reloading by
        /// ResourceRef.path finds this prefab.
        /// </summary>
        static T prefab<T>(string path) where T : Component
        {
            GameObject go = Engine.Prefab(path);
            go.AddComponent<ResourceRef>().path = path;
            Resources.Register(path, go);
            return go.AddComponent<T>();
        }

        static GameObject child(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// DeleteAll runs after scene() has set the prefs path, so the first Step finds no saved
        /// slot, starts a new game and writes slot 0.
        /// </summary>
        static Controller started()
        {
            Controller c = scene();
            PlayerPrefs.DeleteAll();
            Engine.Step();
            return c;
        }

        [Fact]
        public void SaveAndLoadRoundTripThroughTheSlot()
        {
            Controller a = started();
            Assert.False(string.IsNullOrEmpty(Game.GetSlotData(0)));
            Assert.Same(a, Controller.sharedController);
            Assert.Equal(50, a.hold.capacity);

            a.moneys = 1234;
            a.difficult = 2;
            // 120 points reach level 1, which gives two skill points; IncSkill spends one, leaving
            // the 1 checked after loading.
            a.IncPoints(120);
            a.IncSkill(Skills.Repair);
            a.hold.Inc(Good.Rum, 20);
            a.ship.levelCannon = 2;
            a.ship.levelArmor = 1;
            a.ship.levelSail = 3;
            a.ship.damage = 30;
            a.ship.transform.position = new Vector3(5, 0, 7);
            FolderQuest folder = a.GetComponentInChildren<FolderQuest>();
            a.DestroyQuest(folder.GetComponentsInChildren<Quest>().First(q => q != folder));
            // 120 from IncPoints plus the destroyed part's 50 gives 170.
            Assert.Equal(170, a.points);
            // The title reads Level 2 while the level is 1, so it counts from one.
            Assert.Contains("Level 2", Game.GetSlotTitle(0));

            // A second scene on the same prefs file loads slot 0 instead of starting fresh; the
            // checks run after two frames.
            Controller b = scene();
            Engine.Step();
            Engine.Step();
            Assert.Equal(1234, b.moneys);
            Assert.Equal(2, b.difficult);
            Assert.Equal(1, b.level);
            Assert.Equal(170, b.points);
            Assert.Equal(1, b.skillPoints);
            Assert.Equal(1, b.GetSkill(Skills.Repair));
            Assert.Equal(20, b.hold.GetCount(Good.Rum));
            // Exactly one ship is parented to the controller, so the loaded ship doesn't sit
            // beside a second one.
            Assert.Single(b.GetComponentsInChildren<Ship>(), s => s.transform.parent == b.transform);
            Assert.Same(b, b.ship.controller);
            Assert.Equal(new[] { 2, 1, 3 }, new[] { b.ship.levelCannon, b.ship.levelArmor, b.ship.levelSail });
            Assert.Equal(30f, b.ship.damage);
            Assert.Equal(5f, b.ship.transform.position.x, 3);
            // The folder plus its one remaining part: the part destroyed before saving stays gone
            // after loading.
            FolderQuest[] folders = b.GetComponentsInChildren<FolderQuest>();
            Assert.Single(folders);
            Assert.Equal(2, folders[0].GetComponentsInChildren<Quest>().Length);
        }

        [Fact]
        public void PointsRaiseTheLevelAtEachThresholdWithSkillPoints()
        {
            Controller c = scene();
            int hints = 0;
            Action<string> hint = s => hints++;
            Messenger<string>.AddListener("Hint", hint);
            try
            {
                // 99 of the 100 points for the first level leave level 0 at progress 0.99.
                c.IncPoints(99);
                Assert.Equal(0, c.level);
                Assert.Equal(0.99f, c.pointsProgress, 3);
                c.IncPoints(1);
                Assert.Equal(1, c.level);
                Assert.Equal(2, c.skillPoints);
                Assert.Equal(0f, c.pointsProgress, 3);
                // 900 points in all reach level 3; each level has given two skill points and one
                // Hint message, three in all.
                c.IncPoints(800);
                Assert.Equal(3, c.level);
                Assert.Equal(6, c.skillPoints);
                Assert.Equal(3, hints);
            }
            finally
            {
                Messenger<string>.RemoveListener("Hint", hint);
            }
            // Ten tries spend only the six points there are.
            for (int i = 0; i < 10; i++)
                c.IncSkill(Skills.Luck);
            Assert.Equal(0, c.skillPoints);
            Assert.Equal(6, c.GetSkill(Skills.Luck));
            // With points to spare, Luck still stops at 8.
            c.IncPoints(10000);
            for (int i = 0; i < 10; i++)
                c.IncSkill(Skills.Luck);
            Assert.Equal(8, c.GetSkill(Skills.Luck));
            // Both the skill and the unspent points end at zero.
            c.ClearSkills();
            Assert.Equal(0, c.GetSkill(Skills.Luck));
            Assert.Equal(0, c.skillPoints);
        }

        [Fact]
        public void ShipUpgradeAndRepairPricesAndCharges()
        {
            Controller c = started();
            int changes = 0;
            Action<Controller> changed = x => changes++;
            Messenger<Controller>.AddListener("ControllerMoneysChanged", changed);
            try
            {
                c.moneys = 1000;
                // Prices double with each level: 62, 125, 250 and 500 for levels 0 to 3.
                Assert.Equal(new[] { 62, 125, 250, 500 }, new[] { 0, 1, 2, 3 }.Select(c.GetUpgradePrice));
                c.UpgradeCannon();
                c.UpgradeCannon();
                Assert.Equal(2, c.ship.levelCannon);
                // The two cannon upgrades cost the level 0 and level 1 prices.
                Assert.Equal(1000 - 62 - 125, c.moneys);
                c.UpgradeSails();
                c.moneys = 100;
                // With 100, the first armor upgrade costs 62 and leaves 38; the second, at 125, is
                // refused and changes nothing.
                c.UpgradeArmor();
                c.UpgradeArmor();
                Assert.Equal(1, c.ship.levelArmor);
                Assert.Equal(38, c.moneys);
                // At level 4 the sails take no upgrade and no money, however much there is.
                c.ship.levelSail = 4;
                c.moneys = 100000;
                c.UpgradeSails();
                Assert.Equal(4, c.ship.levelSail);
                Assert.Equal(100000, c.moneys);
                // ControllerMoneysChanged must have fired at least six times across the
                // assignments and purchases above.
                Assert.True(changes >= 6);
            }
            finally
            {
                Messenger<Controller>.RemoveListener("ControllerMoneysChanged", changed);
            }

            // Damage 50 costs 150 to repair; two Repair skill points bring it down to 127.
            c.ship.damage = 50;
            Assert.Equal(150, c.GetRepairPrice());
            c.IncPoints(100);
            c.IncSkill(Skills.Repair);
            c.IncSkill(Skills.Repair);
            Assert.Equal(127, c.GetRepairPrice());
            // With only 30, repairing spends all of it and mends part of the damage, 50 down to
            // 38; the rest then costs 96.
            c.moneys = 30;
            c.RepairShip();
            Assert.Equal(0, c.moneys);
            Assert.Equal(38f, c.ship.damage, 3);
            c.moneys = 500;
            c.RepairShip();
            Assert.Equal(500 - 96, c.moneys);
            Assert.Equal(0f, c.ship.damage);

            Ship old = c.ship;
            Ship frigate = prefab<Ship>("Ships/Frigate");
            frigate.price = 300;
            frigate.cargoCapacity = 10;
            c.hold.Inc(Good.Sugar, 40);
            Assert.Equal(300, c.GetShipPrice(frigate));
            // Money before the purchase is 500 - 96 = 404, so the frigate at 300 leaves 104.
            c.NewShip(frigate);
            Assert.Equal(104, c.moneys);
            Assert.NotSame(old, c.ship);
            Assert.Same(c.transform, c.ship.transform.parent);
            Assert.Same(c, c.ship.controller);
            // The old ship is detached from the controller, not left beside the new one.
            Assert.Null(old.transform.parent);
            // The 40 Sugar from the old hold is cut to the new capacity of 10.
            Assert.Equal(10, c.hold.capacity);
            Assert.Equal(10, c.hold.GetCount());
        }

        [Fact]
        public void SetStateEnablesOneStateRaisesItsEventAndStartsItAfresh()
        {
            // Both states start disabled; one is enabled only once frames run.
            Controller c = scene(typeof(ControllerSelectDifficult), typeof(ControllerFail));
            ControllerSelectDifficult select = c.GetComponent<ControllerSelectDifficult>();
            ControllerFail fail = c.GetComponent<ControllerFail>();
            Assert.False(select.enabled || fail.enabled);
            // With no saved slot the controller enters SelectDifficult, saves nothing yet and
            // slows time to 0.001.
            PlayerPrefs.DeleteAll();
            Engine.Step();
            Engine.Step();
            Assert.Equal(new[] { "SelectDifficult" }, heard);
            Assert.True(select.enabled);
            Assert.Same(c, select.controller);
            Assert.True(string.IsNullOrEmpty(Game.GetSlotData(0)));
            Assert.Equal(0.001f, Time.timeScale, 5);

            c.difficult = 2;
            // BeginNewGame leaves the selection, restores time and writes the chosen difficulty
            // into slot 0.
            c.BeginNewGame();
            Assert.False(select.enabled);
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("\"difficult\":2", Game.GetSlotData(0));
            c.SetState("Fail");
            Assert.True(fail.enabled);
            // Switching back disables Fail and slows time again; heard shows each switch once, in
            // order.
            c.SetState("SelectDifficult");
            Assert.True(select.enabled);
            Assert.False(fail.enabled);
            Assert.Equal(0.001f, Time.timeScale, 5);
            Assert.Equal(new[] { "SelectDifficult", "Sail", "Fail", "SelectDifficult" }, heard);
        }

        [Fact]
        public void QuestAndPortEventsSwitchStateAndResetQuestPutsAFreshCopy()
        {
            Controller c = started();
            FolderQuest folder = c.GetComponentInChildren<FolderQuest>();
            Quest part = folder.GetComponentsInChildren<Quest>().First(q => q != folder);
            // Failing a begun part makes it the controller's current quest and raises the Quest
            // state.
            part.Begin();
            c.QuestFailed(part);
            Assert.Same(part, c.quest);
            // ResetQuest detaches the part and appends a fresh copy in state None, so the folder
            // again finds three quests: itself, the other part and the copy.
            c.ResetQuest(part);
            Assert.Null(part.transform.parent);
            Quest fresh = folder.GetComponentsInChildren<Quest>().Last();
            Assert.NotSame(part, fresh);
            Assert.Equal(Quest.State.None, fresh.state);
            Assert.Equal(3, folder.GetComponentsInChildren<Quest>().Length);

            // Entering a port stores it and raises the Port state after Sail and Quest.
            Port port = new GameObject("Port").AddComponent<Port>();
            c.ShipPortEnter(port);
            Assert.Same(port, c.port);
            Assert.Equal(new[] { "Sail", "Quest", "Port" }, heard);
        }

        [Fact]
        public void CrushedPlayerShipFailsUnlessFirstBattleKeepsRestartFalse()
        {
            Controller c = started();
            // With the folder begun, crushing the player's ship twice and then failing the folder
            // gives a single Fail event and clears c.ship.
            c.GetComponentInChildren<FolderQuest>().Begin();
            Ship ship = c.ship;
            c.TargetCrushed(ship);
            c.TargetCrushed(ship);
            c.QuestFailed(c.GetComponentInChildren<FolderQuest>());
            Assert.Equal(new[] { "Sail", "Fail" }, heard);
            Assert.Null(c.ship);

            c = started();
            // Crushing some other ship leaves the player's ship in place.
            c.TargetCrushed(new GameObject("Other").AddComponent<Ship>());
            Assert.NotNull(c.ship);
            // While a FirstBattleQuest is active, losing the player's ship raises no Fail event.
            GameObject fb = child("FirstBattle", c.gameObject);
            fb.AddComponent<ResourceRef>();
            fb.AddComponent<FirstBattleQuest>().Begin();
            c.TargetCrushed(c.ship);
            Assert.Equal(new[] { "Sail" }, heard);
        }
    }
}
