/*
 * Checks single game rules on a reset engine with no Controller: the Hold's trimming, limits and
 * prices, the route around a point, Target damage, armor and repair with their Smoke emission, and
 * the Quest state machine, whose messages QuestLog records on the parent object.
 */
using UnityEngine;
using Xunit;

namespace GameTests
{
    using Assert = Xunit.Assert;

    /// <summary>
    /// The quests' messages reach these private methods by name on their parent, as the asserted
    /// log shows; each appends one entry ending in a semicolon.
    /// </summary>
    public class QuestLog : MonoBehaviour
    {
        public string log = "";
        void QuestBegin(Quest quest) { log += "begin " + quest.name + ";"; }
        void QuestCompleted(Quest quest) { log += "complete " + quest.name + ";"; }
        void QuestFailed(Quest quest) { log += "fail " + quest.name + ";"; }
    }

    public class GameRulesTests
    {
        [Fact]
        public void HoldTrimsToCapacityAndLimitsIncDec()
        {
            Engine.Reset();
            var hold = new GameObject("Hold").AddComponent<Hold>();
            // Setting capacity trims from the front: 55 goods against 20 lose all 30 of the first
            // kind and 5 of the second.
            hold.items = new[] { 30, 20, 0, 0, 0, 0, 0, 0, 5 };
            hold.capacity = 20;
            Assert.Equal(new[] { 0, 15, 0, 0, 0, 0, 0, 0, 5 }, hold.items);
            hold.capacity = 30;
            // With 20 of 30 held, Inc adds only the 10 that fit and returns that count; the full
            // hold then takes no Silk, Dec returns only the 5 Bombs there are, and 22 goods leave
            // 8 free.
            Assert.Equal(10, hold.Inc(Good.Rum, 25));
            Assert.Equal(0, hold.Inc(Good.Silk, 1));
            Assert.Equal(5, hold.Dec(Good.Bomb, 9));
            Assert.Equal(3, hold.Dec(Good.Rum, 3));
            Assert.Equal(new[] { 0, 15, 7, 0, 0, 0, 0, 0, 0 }, hold.items);
            Assert.Equal(8, hold.GetFreeSpace());
        }

        [Fact]
        public void RouteAroundAPointStepsAnEighthOfACircle()
        {
            Engine.Reset();
            var centre = new Vector3(10, 0, 20);
            var route = PathHelper.RouteAroundPoint(centre, 80);
            for (int i = 1; i < route.Count; i++)
                Assert.InRange(Vector3.Angle(route[i - 1] - centre, route[i] - centre), 44.9f, 45.1f);
        }

        [Fact]
        public void HoldPricesByGoodPlaceAndCharisma()
        {
            Engine.Reset();
            Assert.Equal(902, Hold.GetPrice(2, Good.Knippel, new Vector3(500, 0, 0)));
            Assert.Equal(2000, Hold.GetPrice(0, Good.Carcass, Vector3.zero));
            Assert.Equal(10000, Hold.GetPrice(0, Good.Bomb, new Vector3(-1600, 0, 0)));
            Assert.Equal(90, Hold.GetPrice(0, Good.Coffee, Vector3.zero));
            Assert.Equal(40, Hold.GetPrice(0, Good.Coffee, new Vector3(-1600, 0, 0)));
            Assert.Equal(100, Hold.GetPrice(10, Good.Coffee, Vector3.zero));
            Assert.Equal(120, Hold.GetPrice(0, Good.Silk, Vector3.zero));
        }

        [Fact]
        public void TargetDamageFollowsArmorAndRepairStopsAtZero()
        {
            Engine.Reset();
            var go = new GameObject("Target");
            go.AddComponent<Rigidbody>();
            var target = go.AddComponent<Target>();
            Engine.Step();
            var smoke = go.GetComponent<Smoke>();
            // Damage is only bounded: 20 dealt lands between 14 and 20 at armor 0 and between
            // about 9.8 and 14 at armor 3.
            target.Damage(20, null);
            Assert.InRange(target.damage, 13.99f, 20.01f);
            target.damage = 0;
            target.levelArmor = 3;
            target.Damage(20, null);
            Assert.InRange(target.damage, 9.79f, 14.01f);
            // Smoke exists after the first Step; a negative Repair adds damage, which sets
            // emission to 3, and a repair past zero stops at 0 and turns it off.
            Assert.Equal(0, smoke.emission);
            target.Repair(-60);
            Assert.Equal(3, smoke.emission);
            target.Repair(1000);
            Assert.Equal(0f, target.damage);
            Assert.Equal(0, smoke.emission);
        }

        [Fact]
        public void QuestChangesStateOnlyFromItsStates()
        {
            Engine.Reset();
            var parent = new GameObject("Quests");
            var log = parent.AddComponent<QuestLog>();
            var a = newQuest("a", parent);
            var b = newQuest("b", parent);
            // Complete and Fail are ignored from None, a second Begin from Active, and every
            // change out of Completed or Failed, so the log holds one entry per real transition.
            a.Complete();
            a.Fail();
            Assert.Equal(Quest.State.None, a.state);
            a.Begin();
            a.Begin();
            Assert.Equal(Quest.State.Active, a.state);
            a.Complete();
            a.Fail();
            a.Begin();
            Assert.Equal(Quest.State.Completed, a.state);
            b.Begin();
            b.Fail();
            b.Complete();
            Assert.Equal(Quest.State.Failed, b.state);
            Assert.Equal("begin a;complete a;begin b;fail b;", log.log);
        }

        static Quest newQuest(string name, GameObject parent)
        {
            var quest = new GameObject(name).AddComponent<Quest>();
            quest.transform.parent = parent.transform;
            return quest;
        }
    }
}
