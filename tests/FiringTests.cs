/*
 * Checks the lead aiming of Ballistics.GetCollision and a Cannon shot's flight on a reset engine,
 * comparing vectors within 0.01 through Near.
 */
using UnityEngine;
using Xunit;

namespace GameTests
{
    using Assert = Xunit.Assert;

    public class FiringTests
    {
        [Fact]
        public void LeadMeetsMovingTarget()
        {
            Engine.Reset();
            // Crossing at 5 against a ball at 10 from 20 away: they meet after 20/sqrt(75) s.
            Vector3 p = Ballistics.GetCollision(new Vector3(20, 0, 0), new Vector3(0, 0, 5), Vector3.zero, 10);
            Assert.Equal(new Vector3(20, 0, 11.547f), p, new Near());
            // Head-on at 20 from 30 away, 30 - 20t = 10t gives t = 1 and the point (10,0,0); at
            // 10, t = 1.5 and (15,0,0).
            Assert.Equal(new Vector3(10, 0, 0), Ballistics.GetCollision(new Vector3(30, 0, 0), new Vector3(-20, 0, 0), Vector3.zero, 10), new Near());
            Assert.Equal(new Vector3(15, 0, 0), Ballistics.GetCollision(new Vector3(30, 0, 0), new Vector3(-10, 0, 0), Vector3.zero, 10), new Near());
            // A target receding at 20 is never caught by a ball at 10; the expected point is its
            // current position.
            Assert.Equal(new Vector3(20, 0, 0), Ballistics.GetCollision(new Vector3(20, 0, 0), new Vector3(20, 0, 0), Vector3.zero, 10), new Near());
        }

        [Fact]
        public void CannonShotLandsOnItsPoint()
        {
            Engine.Reset();
            var cannon = new GameObject("Cannon").AddComponent<Cannon>();
            cannon.transform.position = new Vector3(0, 0.5f, 0);
            var ship = new GameObject("Ship");
            var ball = Engine.Prefab("Ball");
            ball.AddComponent<SphereCollider>();
            var point = new Vector3(12, 0, 16);
            // The point is 20 units away across the ground; after one second the missile is half
            // way, at (6, y, 8), and after two it lands within 0.5 of it.
            cannon.Fire(point, 7, 10, ship, ball.AddComponent<Missile>());
            var missile = (Missile)Object.FindObjectOfType(typeof(Missile));
            Assert.Equal(7f, missile.power);
            Assert.Same(ship, missile.sender);
            Engine.Run(1);
            Assert.Equal(new Vector3(6, missile.position.y, 8), missile.position, new Near());
            Engine.Run(1);
            Assert.InRange((missile.position - point).magnitude, 0f, 0.5f);
        }

        /// <summary>
        /// GetHashCode returns 0 for every vector, so only Equals decides a match.
        /// </summary>
        class Near : System.Collections.Generic.IEqualityComparer<Vector3>
        {
            public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.01f; }
            public int GetHashCode(Vector3 v) { return 0; }
        }
    }
}
