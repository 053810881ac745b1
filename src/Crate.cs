/*
 * A thrown crate flies under hand-integrated gravity until it drops below y = 0, then splashes the
 * world water and floats. After a 60-second wait it bobs while slowly sinking, and it is destroyed
 * below waterline -3. While it floats, a radius-8 trigger sphere reports touching solid colliders
 * upward as "OnCrateFinded". Harvest pulls the crate toward a target, repairs the target's ship
 * with life and loads count goods into that ship's hold. The crate is removed once both are spent.
 * Layer 15 marks the crate while it flies or is pulled, and layer 10 marks it otherwise.
 */
using System;
using System.Collections;
using UnityEngine;

public class Crate : MonoBehaviour
{
    public Good good;
    public float life;
    public int count;
    
    public AudioClip audioGet;
    
    SphereCollider coll;
    float waterline;
    
    void Start()
    {
        useGUILayout = false;
        gameObject.layer = 10;
    }
    
    public virtual void Throw(Vector3 velocity)
    {
        // Stopping the running coroutines first means a new throw cancels any earlier flight,
        // float or sink loop on this crate.
        StopAllCoroutines();
        StartCoroutine(throwAction(velocity));
    }

    IEnumerator throwAction(Vector3 velocity)
    {
        Transform trans = transform;
        Vector3 rot = UnityEngine.Random.onUnitSphere;
        SetCollider(false);
        // Explicit Euler step, velocity first and then position, every frame; the flight ends on
        // the first frame the crate is below y = 0.
        while (trans.position.y >= 0)
        {
            velocity += Physics.gravity*Time.deltaTime;
            trans.position += velocity*Time.deltaTime;
            trans.RotateAround(rot, Time.deltaTime*5);
            yield return new WaitForEndOfFrame();
        }
        var water = World.sharedWorld.water;
        water.Hit(trans.position);
        StartCoroutine(deepAction(60));
    }
    
    IEnumerator deepAction(float waitTime)
    {
        float lifeTime = 0;
        Transform trans = transform;
        SetCollider(true);
        // waterline is only ever decreased, so it starts at 0. After the wait it sinks 0.3 units
        // per second, which takes 10 seconds to pass -3.
        yield return new WaitForSeconds(waitTime);
        while (true)
        {
            waterline -= Time.deltaTime*0.3f;
            if (waterline < -3)
            {
                Destroy(gameObject);
            }
            lifeTime += Time.deltaTime;
            // Adding x to the phase keeps crates at different positions from bobbing in unison;
            // the amplitude is 0.3.
            float angle = Time.timeSinceLevelLoad + trans.position.x;
            Vector3 pos = trans.position;
            pos.y = Mathf.Sin(angle)*0.3f + waterline;
            trans.position = pos;
            yield return new WaitForEndOfFrame();
        }
    }
    
    public void Harvest(Transform target)
    {
        StartCoroutine(harvestAction(target));
    }

    private void SetCollider(bool value)
    {
        // The trigger sphere is added once, on first enable, and then kept; disabling only
        // switches the layer.
        if (value)
        {
            if (!coll)
            {
                coll = gameObject.AddComponent<SphereCollider>();
                coll.isTrigger = true;
                coll.radius = 8;
            }
            gameObject.layer = 10; 
        }
        else
        {
            gameObject.layer = 15;
        }
    }
    
    IEnumerator harvestAction(Transform target)
    {
        // coll exists only after the first landing has run deepAction, so a harvest requested
        // before that does nothing.
        if (coll)
        {
            SetCollider(false);
            Transform trans = transform;
            float speed = 0;
            while (target) {
                Vector3 delta = target.position - trans.position;
                // Speed grows by 4 units per second each second, so the pull accelerates; the loop
                // ends within sqrt(0.5), about 0.71 units, or when the target is gone.
                speed += Time.deltaTime*4;
                trans.position += delta.normalized*speed*Time.deltaTime;
                if (delta.sqrMagnitude < 0.5)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            if (target) {
                Ship ship = target.GetParentComponent<Ship>();
                if (ship) {
                    // Life is spent only if the ship is damaged. count is zeroed whenever the hold
                    // accepts at least one unit, even when fewer than count fit.
                    if (ship.damage > 0 && life > 0) {
                        ship.Repair(life);
                        life = 0;
                    }
                    if (count > 0 && ship.controller != null && ship.controller.hold.Inc(good, count) > 0) {
                        count = 0;
                    }
                }
            }
            // If anything is left, for example because the ship was undamaged, collection is
            // re-enabled so the crate can be harvested again.
            if (life == 0 && count == 0) {
                SfxQueue.PlayClipAtPoint(audioGet, trans.position);
                Destroy(gameObject);
            } else {
                SetCollider(true);
            }
        }
    }
    
    void OnTriggerEnter(Collider collider)
    {
        // Only solid colliders are notified; other trigger volumes overlapping the sphere are
        // ignored.
        if (!collider.isTrigger)
            collider.SendMessageUpwards("OnCrateFinded", this, SendMessageOptions.DontRequireReceiver);
    }
    
    protected void OnTargetEnter(Target tar)
    {
        tar.SendMessageUpwards("OnCrateFinded", this, SendMessageOptions.DontRequireReceiver);
    }
}
