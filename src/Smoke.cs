using UnityEngine;

/// <summary>
/// Damage smoke: a copy of emitterSource under the target, emitting in proportion to emission
/// (0 to 4) and off at 0.
/// </summary>
public class Smoke : MonoBehaviour
{
    public ParticleEmitter emitterSource;
    public int emission;

    ParticleEmitter emitter;
    float minEmission;
    float maxEmission;

    protected void Start()
    {
        useGUILayout = false;
        if (emitterSource)
        {
            emitter = (ParticleEmitter)Instantiate(emitterSource, transform.position, transform.rotation);
            emitter.transform.parent = transform;
            minEmission = emitter.minEmission;
            maxEmission = emitter.maxEmission;
        }
    }

    protected void Update()
    {
        if (emitter)
        {
            emitter.emit = emission > 0;
            emitter.minEmission = minEmission * emission;
            emitter.maxEmission = maxEmission * emission;
        }
    }
}
