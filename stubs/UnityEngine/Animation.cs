// Stand-in for Unity's legacy Animation: remembers whether it was played; nothing moves.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { return isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
