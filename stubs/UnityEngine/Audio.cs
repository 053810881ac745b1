// Stand-in for Unity's AudioClip, AudioSource and AudioListener: no sound; what plays is recorded in AudioSource.played for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips started most recently, oldest first.
        public static readonly List<string> played = new List<string>();
        float start;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing && (loop || clip == null || clip.length <= 0 || Time.time - start < clip.length); } }

        static void record(AudioClip clip)
        {
            if (clip == null) return;
            played.Add(clip.name);
            if (played.Count > 20) played.RemoveAt(0);
        }

        public void Play()
        {
            playing = true;
            start = Time.time;
            record(clip);
        }

        public void Stop() { playing = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { record(clip); }
    }

    public class AudioListener : Behaviour { }
}
