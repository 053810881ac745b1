/*
 * Builds small scenes by hand on a reset engine and steps the engine to check World firing,
 * Activator queue updates, QuestPointer visibility and Port trigger entry. The ship, emitter and
 * world helpers give each component the fields and children its startup and updates read. Every
 * test calls reset first, so prefs and objects from earlier tests are cleared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests
{
    using Assert = Xunit.Assert;
    using Object = UnityEngine.Object;

    public class WorldTests
    {
        /// <summary>
        /// Added to the Controller's object to count the ShipPortEnter messages it receives, so the
        /// test can check the port entry arrives once.
        /// </summary>
        class PortProbe : MonoBehaviour
        {
            public int entered;
            void ShipPortEnter(Port port) { entered++; }
        }

        static void reset()
        {
            // The prefs path is set before the engine and prefs are cleared, so these tests use
            // their own store.
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "world-tests.prefs"));
            Engine.Reset();
            PlayerPrefs.DeleteAll();
        }

        // A ship as the Sail scene holds one: rigidbody, solid collider, model and wake.
        static Ship ship(string name, Vector3 position, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.position = position;
            go.AddComponent<Rigidbody>();
            // A solid sphere of radius 2, so hits and triggers meet the hull two units from its
            // centre.
            go.AddComponent<SphereCollider>().radius = 2;
            var model = new GameObject("Model");
            var trail = new GameObject("Trail");
            // Only the trail is parented to the ship; the Model object stays at the root.
            trail.transform.parent = go.transform;
            trail.AddComponent<Trail>();
            var s = go.AddComponent<Ship>();
            s.model = model;
            return s;
        }

        static ParticleEmitter emitter(string name)
        {
            return new GameObject(name).AddComponent<ParticleEmitter>();
        }

        // The World with what its Start and LateUpdate read, following target.
        static World world(GameObject target)
        {
            var water = new GameObject("Water");
            // The two vertices give the water mesh bounds 100 units wide in x and z at height
            // zero.
            water.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-50, 0, -50), new Vector3(50, 0, 50) } };
            water.AddComponent<MeshRenderer>().sharedMaterial = new Material("");
            var go = new GameObject("World");
            go.AddComponent<AudioSource>();
            var w = go.AddComponent<World>();
            w.target = target;
            w.water = water.AddComponent<Water>();
            w.wavesMaterial = new Material("");
            w.cannon = new GameObject("Cannon").AddComponent<Cannon>();
            w.splash = emitter("Splash");
            w.boom = emitter("Boom");
            w.boomSmoke = emitter("BoomSmoke");
            // A single Garbage prefab is offered.
            w.garbages = new[] { Engine.Prefab("Garbage").AddComponent<Garbage>() };
            return w;
        }

        [Fact]
        public void MissileFiredThroughWorldDamagesTheShipItHitsNotItsSender()
        {
            reset();
            Ship sender = ship("Sender", Vector3.zero), target = ship("Target", new Vector3(0, 0, 20));
            World w = world(sender.gameObject);
            GameObject ball = Engine.Prefab("Ball");
            ball.AddComponent<SphereCollider>();
            Missile missile = ball.AddComponent<Missile>();
            // One step starts the ships and the World before firing.
            Engine.Step();
            // Fired from behind the sender, so the ball's first line cast meets the sender's hull.
            w.Fire(new Vector3(0, 0.5f, -3), target.position, 20, 10, sender.gameObject, missile);
            // Afterwards the missile is gone, the sender is unhurt, the target has taken between 7
            // and 10 damage and is no longer at peace.
            Engine.Run(2);
            Assert.Null(Object.FindObjectOfType(typeof(Missile)));
            Assert.Equal(0f, sender.damage);
            Assert.InRange(target.damage, 7f, 10f);
            Assert.False(target.peace);
        }

        [Fact]
        public void ActivatorUpdateAllReachesEveryEntryPastDroppedOnes()
        {
            reset();
            // Registered because the rock entries name this resource.
            Resources.Register("Rock", Engine.Prefab("Rock"));
            Activator activator = new GameObject("World").AddComponent<Activator>();
            for (int i = 0; i < 3; i++)
            {
                var wreck = new GameObject("Wreck");
                // The three wrecks are registered and then destroyed. After the step, the queue
                // holds three entries whose objects are gone, ahead of the rocks.
                activator.Register(wreck);
                Object.Destroy(wreck);
            }
            Engine.Step();
            var rocks = new[] { new Activator.Entry { position = new Vector3(10, 0, 0), resourceName = "Rock", persistent = true }, new Activator.Entry { position = new Vector3(0, 0, 10), resourceName = "Rock", persistent = true } };
            foreach (var rock in rocks) activator.entries.Enqueue(rock);
            activator.UpdateAll();
            // Both rocks must be active, which shows UpdateAll went past the dead entries.
            Assert.All(rocks, rock => Assert.True(rock.active));
        }

        [Fact]
        public void QuestPointerShowsAgainWhenTheCameraMovesAway()
        {
            reset();
            var cam = new GameObject("Main Camera");
            // Tagged so Camera.main finds this camera.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            var pointer = new GameObject("QuestPointer");
            pointer.AddComponent<MeshRenderer>();
            pointer.AddComponent<QuestPointer>();
            pointer.transform.position = new Vector3(0, 0, 50);
            Engine.Run(1);
            // The pointer is 50 units from the camera and hidden. At 300 units it must show again.
            Assert.False(pointer.renderer.enabled);
            cam.transform.position = new Vector3(0, 0, -250);
            Engine.Run(1);
            Assert.True(pointer.renderer.enabled);
        }

        [Fact]
        public void ShipEnteringAPortTriggerReachesOnPortEnterOnce()
        {
            reset();
            GameObject game = Engine.Prefab("Game");
            game.AddComponent<Game>();
            Resources.Register("Game", game);
            var town = new GameObject("Town");
            var portObject = new GameObject("Port");
            portObject.transform.parent = town.transform;
            var trigger = portObject.AddComponent<SphereCollider>();
            // Radius 30 around the origin. With the hull's radius 2, the ship at x 40 still misses
            // it, while x 20 is inside.
            trigger.radius = 30;
            trigger.isTrigger = true;
            Port port = portObject.AddComponent<Port>();
            var go = new GameObject("Controller");
            go.AddComponent<Hold>();
            Controller controller = go.AddComponent<Controller>();
            var probe = go.AddComponent<PortProbe>();
            Ship player = ship("Player", new Vector3(100, 0, 0), go.transform);
            // The first frame ties the child ship to its parent Controller.
            Engine.Run(1);
            Assert.Same(controller, player.controller);
            Assert.Equal(0, probe.entered);
            player.transform.position = new Vector3(40, 0, 0);
            Engine.Run(1);
            Assert.Equal(0, probe.entered);
            player.transform.position = new Vector3(20, 0, 0);
            Engine.Run(1);
            // A second move inside the trigger must not count again, so entered stays at one.
            player.transform.position = new Vector3(10, 0, 0);
            Engine.Run(1);
            Assert.Equal(1, probe.entered);
            // The entered port is recorded on the controller.
            Assert.Same(port, controller.port);
        }
    }
}
