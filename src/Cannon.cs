using UnityEngine;

/// <summary>
/// World's shared cannon: World.Fire moves it to the firing point before each shot.
/// </summary>
public class Cannon : MonoBehaviour
{
    /// <summary>
    /// The ball flies at speed over the ground and takes the vertical velocity that brings it down
    /// on point under Physics.gravity when it gets there.
    /// </summary>
    public void Fire(Vector3 point, float damage, float speed, GameObject sender, Missile missileSource)
    {
        Vector3 from = transform.position;
        Vector3 d = point - from;
        d.y = 0;
        float time = d.magnitude / speed;
        Missile missile = (Missile)Instantiate(missileSource, from, Quaternion.identity);
        missile.sender = sender;
        missile.power = damage;
        Vector3 velocity = d.normalized * speed;
        velocity.y = (point.y - from.y) / time - 0.5f * Physics.gravity.y * time;
        missile.velocity = velocity;
    }
}
