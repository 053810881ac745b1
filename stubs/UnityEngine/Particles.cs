// Stand-in for Unity's legacy ParticleEmitter: counts the particles it emits, draws nothing.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        float count, since = -1;
        bool _emit = true;
        public float minEmission { get; set; }
        public float maxEmission { get; set; }

        public bool emit
        {
            get { return _emit; }
            set { settle(); _emit = value; }
        }

        public int particleCount { get { settle(); return (int)count; } }

        // Continuous emission while emit is on, at the mean rate per second.
        void settle()
        {
            if (_emit && since >= 0) count += (Time.time - since) * (minEmission + maxEmission) * 0.5f;
            since = Time.time;
        }

        public void Emit() { Emit((int)Random.Range(minEmission, maxEmission)); }

        public void Emit(int count) { settle(); this.count += count; }
    }
}
