// Stand-in for Unity's AudioClip, AudioSource and AudioListener: no sound; the effects played at a point are recorded in AudioSource.played for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        // Names of the effects played at a point since the host last cleared it, oldest first.
        public static readonly List<string> played = new List<string>();
        float start;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing && (loop || clip == null || clip.length <= 0 || Time.time - start < clip.length); } }

        public void Play()
        {
            playing = true;
            start = Time.time;
        }

        public void Stop() { playing = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip != null) played.Add(clip.name); }
    }

    public class AudioListener : Behaviour { }
}
