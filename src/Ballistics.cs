using UnityEngine;

public class Ballistics
{
    /// <summary>
    /// Where a ball fired now from fromPos at speed meets a target moving at targetVelocity:
    /// the earliest t > 0 with |targetPos + targetVelocity*t - fromPos| = speed*t. With no such t
    /// the target's position is returned.
    /// </summary>
    public static Vector3 GetCollision(Vector3 targetPos, Vector3 targetVelocity, Vector3 fromPos, float speed)
    {
        Vector3 d = targetPos - fromPos;
        float a = targetVelocity.sqrMagnitude - speed * speed;
        float b = 2 * Vector3.Dot(d, targetVelocity);
        float c = d.sqrMagnitude;
        float t = -1;
        if (Mathf.Abs(a) < 0.0001f)
        {
            if (b < 0)
            {
                t = -c / b;
            }
        }
        else if (b * b - 4 * a * c >= 0)
        {
            float r = Mathf.Sqrt(b * b - 4 * a * c);
            float t1 = (-b - r) / (2 * a);
            float t2 = (-b + r) / (2 * a);
            t = Mathf.Min(t1, t2) > 0 ? Mathf.Min(t1, t2) : Mathf.Max(t1, t2);
        }
        return t > 0 ? targetPos + targetVelocity * t : targetPos;
    }
}
