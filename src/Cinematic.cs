/*
 * Moves thrown debris by hand instead of through physics. Throw starts a per-frame coroutine that
 * adds gravity to the velocity, moves and spins the object, and stops once it falls below y = 0.
 * Float then sets the object at waterline and marks it floating. Float is virtual, so subclasses
 * can change how landing works.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Thrown debris: flies under gravity until it drops below the water (y = 0), then floats.
/// </summary>
public class Cinematic : MonoBehaviour
{
    /// <summary>
    /// Height that Float puts the object at once a throw ends.
    /// </summary>
    public float waterline;
    public bool isFloating;

    public void Throw(Vector3 velocity)
    {
        // A new throw cancels any flight still running, so two coroutines never move the same
        // object at once.
        StopAllCoroutines();
        StartCoroutine(throwAction(velocity));
    }

    public virtual void Float()
    {
        isFloating = true;
        Vector3 pos = transform.position;
        pos.y = waterline;
        transform.position = pos;
    }

    IEnumerator throwAction(Vector3 velocity)
    {
        Transform trans = transform;
        Vector3 rot = UnityEngine.Random.onUnitSphere;
        isFloating = false;
        // Ends on the first frame the object is below 0. It then snaps to waterline, which can be
        // above or below that point.
        while (trans.position.y >= 0)
        {
            velocity += Physics.gravity * Time.deltaTime;
            trans.position += velocity * Time.deltaTime;
            trans.RotateAround(rot, Time.deltaTime * 5);
            yield return new WaitForEndOfFrame();
        }
        Float();
    }
}
