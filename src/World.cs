/*
 * Central scene object, reached through the static sharedWorld, which OnEnable sets and OnDisable
 * clears. Each LateUpdate it follows the target on the ground plane, scrolls the wave textures,
 * and runs a full Activator pass after NeedUpdate. It also supplies shared effects: Boom, Splash
 * and Fire move a single emitter or cannon to the given point before using it, and the Throw
 * methods spawn crates, bombs and debris with a random toss.
 */
using UnityEngine;

[RequireComponent(typeof(Activator))]
public class World : MonoBehaviour {

    public const int MY_GROUP = 2;
    public const int ENEMY_GROUP = 1;

    public const int TARGET_LAYER = 9;
    public const int ISLAND_LAYER = 8;
    public const int REFERENCE_LAYER = 13;
    public const int ACTIVATOR_LAYER = 14;
    public const int PORT_LAYER = 10;
    public const int GUI_LAYER = 31;
    public const int WATER_LAYER = 4;

    /// <summary>
    /// Bit 9 set, value 512, for physics queries that should see only targets.
    /// </summary>
    public const int TARGET_MASK = 1 << World.TARGET_LAYER;

    static World _sharedWorld;
    public BattleQuest unboundBattle;
    public QuestPointer questPointerSource;
    public static readonly Vector3 size = new Vector3(3595, 0, 2191);
    public static readonly Vector3 offset = new Vector3(-118, 0, 98);
    /// <summary>
    /// World rectangle centred on offset: x from -1915.5, y from -997.5, size 3595 by 2191.
    /// </summary>
    public static readonly Rect bounds = new Rect(-size.x/2 + offset.x, -size.z/2 + offset.z, size.x, size.z);

    public const float RADIUS = 350;
	const float sqrRadius = RADIUS * RADIUS;
	const float sqrRadiusMax = 160000f;
    public static float timeScale = 1;

    public GameObject target;
    public Water water;
    public Material wavesMaterial;

    public Crate crateSource;
    public Crate medkitSource;
    public Garbage[] garbages;

    public AudioClip audioBell;
    public Cannon cannon;
    Transform cannonTransform;

    public Kernel kernelSource;
    public Knippel knippelSource;
    public Carcass carcassSource;
    public Bomb bombSource;


    public ParticleEmitter splash;
    Transform splashTransform;

    public ParticleEmitter boom;
    public ParticleEmitter boomSmoke;
    public AudioClip boomAudio;
    Transform boomTransform;
    Transform boomSmokeTransform;




    Transform _transform;

    Transform targetTransform;

    public TextMesh portTitle;

    Vector2 wavesTextureOffset = Vector2.zero;

    public Activator activator;

    bool needUpdate;

    public static World sharedWorld
    {
        get
        {
            return _sharedWorld;
        }
    }

    protected void Awake()
    {
        // Activator is required on this object, so it exists here; getting it in Awake makes it
        // ready before any Start uses it.
        activator = GetComponent<Activator>();
    }

    protected void Start()
    {
        useGUILayout = false;
        _transform = transform;
        targetTransform = target.transform;
        _transform.position = targetTransform.position;

        SfxQueue.PlayClipAtPoint(audioBell, _transform.position);
        cannonTransform = cannon.transform;
        if (splash)
        {
            splashTransform = splash.transform;
        }

        if (boom)
        {
            boomTransform = boom.transform;
            boomSmokeTransform = boomSmoke.transform;
        }
        if (Sfx.Enabled)
        {
            audio.volume = 1;
        }
        else
        {
            audio.volume = 0;
        }
    }
    
    public void NeedUpdate(Vector3 pos)
    {
        // LateUpdate moves back to the target first when one exists, so the next UpdateAll
        // measures from the target's flat position.
        transform.position = pos;
        needUpdate = true;
    }

    void LateUpdate()
    {
        updateWaveMaterial();


        // The Activator sits on this same object, so it measures distances from the target's
        // position, flattened to y 0.
        if (targetTransform)
        {
            Vector3 pos = targetTransform.position;
            pos.y = 0;
            _transform.position = pos;
            water.UpdateTexture(wavesTextureOffset.y);
        }

        if (needUpdate)
        {
            needUpdate = false;
            activator.UpdateAll();
        }
    }
    
    void updateWaveMaterial()
    {
        // Scrolls 0.2 per second and wraps by a whole 100 every 500 seconds, which keeps the value
        // small without a visible jump when the texture repeats.
        wavesTextureOffset.y += 0.2f * Time.deltaTime;
        if (wavesTextureOffset.y > 100)
        {
            wavesTextureOffset.y -= 100;
        }
        wavesMaterial.mainTextureOffset = wavesTextureOffset;
    }
    

    protected void OnEnable()
    {
        _sharedWorld = this;
    }

    protected void OnDisable()
    {
        _sharedWorld = null;
    }

    public void Boom(Vector3 pos)
    {
        // Relies on boom and boomSmoke being assigned, since their transforms are cached only
        // then.
        boomTransform.position = pos;
        boom.Emit();
        boomSmokeTransform.position = pos;
        boomSmoke.Emit();
        SfxQueue.PlayClipAtPoint(boomAudio,pos);
    }

    public void Splash(Vector3 pos)
    {
        splashTransform.position = pos;
        splash.Emit();
    }

    public void Fire(Vector3 source, Vector3 point, float speed, float damage, GameObject sender, Missile missileSource)
    {
        // One cannon serves every shooter; it is moved to the shot's source before each shot.
        cannonTransform.position = source;
        cannon.Fire(point, damage, speed, sender, missileSource);
    }

    public void ThrowMedKit(Transform trans, float life)
    {
        Crate crate = (Crate)GameObject.Instantiate(medkitSource, trans.position + Vector3.up, Quaternion.identity);
        // The count stays 0 and life holds the healing amount.
        crate.good = Good.Coffee;
        crate.count = 0;
        crate.life = life;
        // In the thrower's local space the toss goes up, sideways and back; after normalising it
        // is scaled to a speed of 3 to 5.
        Vector3 dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), 2, -UnityEngine.Random.Range(0f, 1f)).normalized;
        crate.Throw(trans.TransformDirection(dir) * UnityEngine.Random.Range(3f, 5f));
    }
    
    public void ThrowBomb(Transform trans, float power)
    {
        Bomb bomb = (Bomb)GameObject.Instantiate(bombSource, trans.position + Vector3.up, Quaternion.identity);
        bomb.sender = trans.gameObject;
        bomb.power  = power;
        // Not normalised, so the toss vector has length √2.
        Vector3 dir = new Vector3(0, 1, -1);
        bomb.Throw(trans.TransformDirection(dir));
    }
    
    public void ThrowCrate(Transform trans, Good good, int count)
    {
        Crate crate = (Crate)GameObject.Instantiate(crateSource, trans.position + Vector3.up, Quaternion.identity);
        crate.good = good;
        crate.count = count;
        Vector3 dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), 2, -UnityEngine.Random.Range(0f, 1f)).normalized;
        crate.Throw(trans.TransformDirection(dir) * UnityEngine.Random.Range(3f, 5f));
    }

    public void ThrowGarbages(Transform trans)
    {
        // 334 of the 1000 values are multiples of 3, giving a 33.4% chance.
        if (UnityEngine.Random.Range(0,1000) % 3 == 0)
        {
            int garbage_id = UnityEngine.Random.Range(0,garbages.Length);
            Garbage garbage_prefab = garbages[garbage_id];
            Garbage garbage = (Garbage)GameObject.Instantiate(garbage_prefab, trans.position + Vector3.up, Quaternion.identity);
            Vector3 dir = new Vector3(UnityEngine.Random.Range(-1f,1f), 3, UnityEngine.Random.Range(-1f,1f)).normalized;
            // Range(3f, 3f) always returns 3.
            garbage.Throw(trans.TransformDirection(dir) * UnityEngine.Random.Range(3f, 3f));
        }
    }

}
