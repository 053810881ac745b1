using UnityEngine;

/// <summary>
/// Plays effects through Sfx, at most maxPerFrame a frame, so a volley does not play every shot.
/// </summary>
public class SfxQueue
{
    const int maxPerFrame = 3;
    static int frame = -1;
    static int count;

    public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
    {
        if (frame != Time.frameCount)
        {
            frame = Time.frameCount;
            count = 0;
        }
        if (count < maxPerFrame)
        {
            count++;
            Sfx.PlayClipAtPoint(clip, point);
        }
    }
}
