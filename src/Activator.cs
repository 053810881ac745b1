/*
 * Spawns and despawns scene objects by distance from this object's transform, using a queue of
 * entries that each hold a resource name, position and squared radius. Update takes one entry per
 * frame, so with N queued entries each is checked about once every N frames, and UpdateAll checks
 * them all at once. An inactive entry is loaded from Resources and instantiated when it comes
 * close, and an active one is destroyed when it moves away. Entries start as persistent ones built
 * from PrefabRef scene objects in Awake, or as non-persistent ones added through Register for
 * objects that already exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class Activator : MonoBehaviour
{

    /// <summary>
    /// One tracked object; transform is null while nothing is spawned for it, and active records
    /// whether it was spawned or registered.
    /// </summary>
    public class Entry
    {
        public Vector3 position;
        /// <summary>
        /// Stored squared, so distance tests compare sqrMagnitude without a square root.
        /// </summary>
        public float radius2;
        public string resourceName;
        public bool persistent;
        public bool active;
        public Transform transform;

        public void Activate()
        {
            // Registered entries already have a transform, so only entries built from PrefabRef
            // load and instantiate here.
            if (!transform)
            {
                GameObject source = (GameObject)Resources.Load(resourceName, typeof(GameObject));
                GameObject obj = (GameObject)GameObject.Instantiate(source);
                transform = obj.transform;
                transform.position = position;
            }
            active = true;
        }
        
        public void Check()
        {
            active = transform;
        }

        public void Deactivate()
        {
            if (transform)
            {
                GameObject.Destroy(transform.gameObject);
                transform = null;
            }
            // Runs on every call, even when nothing was destroyed.
            Resources.UnloadUnusedAssets();
            active = false;
        }
    }

    /// <summary>
    /// The 100 is only the starting capacity; the queue grows past it.
    /// </summary>
    public Queue<Entry> entries = new Queue<Entry>(100);
    Transform _transform;

    protected void Awake()
    {
        _transform = transform;
        initializeEntries();
    }
    
    protected void Update()
    {
        if (entries.Count > 0)
        {
            processEntry();
        }
    }

    public void UpdateAll()
    {
        print("Update All");
        // Count is read once, so each queued entry is processed even as dropped ones shrink it.
        for (int i = entries.Count; i > 0; i--)
        {
            processEntry();
        }
    }

    void processEntry()
    {
        Entry entry = entries.Dequeue();
        if (!entry.active)
        {
            // Spawning uses the stored position, but despawning uses where the object is now. With
            // World.RADIUS 350 and a radius of 10, it spawns below 122600 and despawns above
            // 122605, so the 5 keeps the object from flipping between the two at the edge.
            if ((entry.position-_transform.position).sqrMagnitude < entry.radius2 + World.RADIUS * World.RADIUS)
            {
                entry.Activate();
            }
        }
        else if (entry.transform)
        {
            if ((entry.transform.position-_transform.position).sqrMagnitude > entry.radius2 + World.RADIUS * World.RADIUS + 5)
            {
                entry.Deactivate();
            }
        }

        // A non-persistent entry that lost its object, whether despawned or destroyed elsewhere,
        // is dropped for good; persistent ones always return to the queue.
        if (entry.persistent || entry.transform)
        {
            entries.Enqueue(entry);
        }
    }

    void initializeEntries()
    {
        // Every PrefabRef in the scene becomes a persistent entry and its placeholder object is
        // destroyed, so only this queue spawns the real object.
        object[] objs = FindSceneObjectsOfType(typeof(PrefabRef));
        foreach (PrefabRef pref in objs)
        {
            Entry entry = new Entry();
            entry.position = pref.transform.position;
            entry.resourceName = pref.resourceName;
            entry.radius2 = pref.radius*pref.radius;
            entry.persistent = true;
            entries.Enqueue(entry);
            Destroy(pref.gameObject);
        }
    }

    public void Register(GameObject obj)
    {
        // Position and radius stay zero, so the entry only goes through the despawn test, measured
        // from its object's current position.
        Entry entry = new Entry();
        entry.radius2 = 0;
        entry.persistent = false;
        entry.active = true;
        entry.transform = obj.transform;
        entries.Enqueue(entry);
    }

}
