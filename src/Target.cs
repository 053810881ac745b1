/*
 * A damageable world object: life is its maximum and damage builds up toward it. The hit handlers
 * notify parent objects, end peace, show an explosion and apply damage reduced by armor. When
 * damage exceeds life and there is a sender, the sender gains points and Crush drops cargo and
 * debris, notifies the controller and parents, and destroys the object. Velocity is sampled every
 * 0.2 seconds, and save and load go through OnEncode and OnDecode.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ResourceRef))]
public class Target : MonoBehaviour {

    public string title;
    public int group;
    public float life = 100;
    public bool peace = true;
    public int levelArmor;
    public float damage;
    public ParticleEmitter smokeSource;
    Smoke smoke;
    protected Transform _transform;
    public GameObject handler;

    Vector3 prevPosition;
    Vector3 velocity;

    public Controller controller;

    bool crushed;

    public static int GetTargetPoints(Target target)
    {
        // Truncated to an int, so life 100 gives 12 points.
        return (int)(target.life/8);
    }

    public Transform GetTransform()
    {
        return _transform;
    }

    Radar _radar;
    public Radar radar
    {
        get
        {
            return _radar;
        }
    }
    protected void Awake()
    {
        createRadar();
    }

	public bool NeedRepair()
	{
		return damage>0.1f;
	}
	
	public float GetLifeProgress()
	{
		return (life-damage)/life;
	}
	
    protected virtual void Start()
    {
        useGUILayout = false;
        // Freezes the rigidbody's movement and rotation and puts the object on the layer behind
        // World.TARGET_MASK, which Generator counts with it.
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        _transform = transform;
        gameObject.layer = World.TARGET_LAYER;
        smoke = gameObject.AddComponent<Smoke>();
        smoke.emitterSource = smokeSource;
        smoke.emission = 0;

        prevPosition = _transform.position;
        // The interval must match the 0.2 divisor in updateVelocity.
        InvokeRepeating("updateVelocity", 0.2f, 0.2f);
    }
    void createRadar()
    {
        GameObject go = new GameObject();
        go.name = "Radar";
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        _radar = go.AddComponent<Radar>();
    }
    
    void updateVelocity()
    {
        velocity = (_transform.position - prevPosition)/0.2f;
        prevPosition = _transform.position;
    }

    public virtual Vector3 GetVelocity()
    {
        return velocity;
    }

    protected void IncPoints(int points)
    {
        if (controller!=null)
        {
            controller.IncPoints(points);
        }
    }
	
    public int GetSkill(Skills skill)
    {
		if (controller)
		{
        	return controller.GetSkill(skill);
		}
		else
		{
			return 0;
		}
    }
	
    public virtual void Damage(float power, GameObject sender)
    {
        if (crushed)
        {
            return;
        }
        int skillArmor = GetSkill(Skills.Armor);
        // The damage roll is 0.7 to 1, less 2.5% per armor skill point, times 10% off per armor
        // level. Power 20 with a roll of 0.9, skill 2 and level 3 gives 20 × 0.85 × 0.7 = 11.9.
        float damageValue = power * (UnityEngine.Random.Range(0.7f,1f) - skillArmor * 0.025f) * (1-levelArmor * 0.1f);
        // A negative repair adds damage.
        Repair(-damageValue);

        // Without a sender, damage can exceed life and the target stays alive.
        if (damage > life && sender)
        {
            Target target = sender.GetComponent<Target>();
            if (target)
            {
				target.IncPoints(Target.GetTargetPoints(this));
            }
            Crush();
        }
    }
    public virtual void Angry()
    {
        // One-way: nothing here sets peace back to true.
        if (peace)
        {
            peace = false;
        }
    }
	protected virtual void Hit(Transform trans, float power, GameObject sender)
	{
		// Reaches this object and its ancestors; DontRequireReceiver means no error when no
		// ancestor handles TargetHit.
		SendMessageUpwards("TargetHit", this, SendMessageOptions.DontRequireReceiver);
		Angry();
		World.sharedWorld.Boom(trans.position);
		Damage(power, sender);
	}
	
	protected virtual void MissileHit(Missile missile)
	{
		// Runs the missile's own effect before damage is applied.
		missile.Apply(this);
		Hit(missile.transform, missile.power, missile.sender);
	}

	protected virtual void BombHit(Bomb bomb)
	{
		Hit(bomb.transform, bomb.power, bomb.sender);
	}
	
	protected virtual void SnakeHit(SnakeHead head)
	{
		Hit(head.transform, head.power, head.gameObject);
	}
	
	
    public void Repair(float alife)
    {
        damage -= alife;
        // Only the lower bound is clamped, so damage may exceed life.
        damage = Mathf.Max(0,damage);
        if (smoke)
        {
            float progress = damage/life;
            smoke.emission = 0;
            if (progress > 0.5f)
            {
                // Smoke starts past half damage; 60% gives 2 and 90% gives 4 (3.6 rounded).
                smoke.emission = Mathf.RoundToInt(progress * 4);
            }
        }
    }

    public Vector3 position
    {
        get
        {
            // Caches the transform on first use, so the getter works before Start. The setter
            // relies on the getter or Start having cached it already.
            if (!_transform)
            {
                _transform = transform;
            }

            return _transform.position;
        }
        set
        {
            _transform.position = value;
        }
    }

    public void Crush()
    {
        // The crushed flag stops a second Crush, and Damage checks it because Destroy only takes
        // effect at the end of the frame.
        if (!crushed)
        {
            OnCrush();

			if (controller)
			{
				controller.TargetCrushed(this);
			}
            SendMessageUpwards("TargetCrushed", this, SendMessageOptions.DontRequireReceiver);
            crushed = true;
            Destroy(gameObject);
        }
    }

    protected virtual void OnCrush()
    {
        // Cargo capacity is a quarter of life, so life 100 gives 25.
        throwGoods(randomCargo(Mathf.RoundToInt(life/4)));
        World.sharedWorld.ThrowGarbages(_transform);
        World.sharedWorld.Boom(_transform.position);
    }

    public virtual void Remove()
    {
        Destroy(gameObject);
    }

    public virtual void OnEncode(Coder2 coder)
    {
        coder.Encode("group", group);
		coder.Encode("levelArmor", levelArmor);
		coder.Encode("damage", damage);
    }

    public virtual void OnDecode(Coder2 coder)
    {
        Transform t = transform;
        t.position = coder.DecodeVector3("position");
        t.rotation = coder.DecodeQuaternion("rotation");
        group = coder.DecodeInt("group");
		levelArmor = coder.DecodeInt("levelArmor");
		damage = coder.DecodeFloat("damage");
		// Repair(0) clamps the loaded damage and sets smoke emission to match it.
		Repair(0);
    }

    public virtual void OnDisable()
    {
        if (controller)
        {
            // Unity also calls OnDisable just before a destroy, so the controller hears about
            // every destroyed target.
            controller.TargetDisposing(this);
        }
    }


    void throwGoods(int[] goods)
    {
        for (int i = 0; i < goods.Length; i++)
        {
            // Index i in the goods array is used directly as a Good value.
            Good good = (Good)Enum.ToObject(typeof(Good),i);
            int count = goods[i];
            if (count > 0)
            {
                World.sharedWorld.ThrowCrate(_transform, good, count);
            }
        }

        // One chance in three of also dropping a medkit worth a quarter of life.
        if (UnityEngine.Random.Range(0,3) == 2)
        {
            World.sharedWorld.ThrowMedKit(_transform, life * 0.25f);
        }
    }

    int[] randomCargo(int capacity)
    {
        int luck = 0;
        if (Controller.sharedController)
        {
            luck = Controller.sharedController.GetSkill(Skills.Luck);
        }
        // Luck raises the amount by 10% per point, compounding. Capacity 25 with luck 0 gives
        // round(8.25) = 8.
        int max_count = Mathf.RoundToInt(capacity * 0.33f * Mathf.Pow(1.1f, luck));
        int[] goods = new int[9];
        
        // Adds lots of 10 to random slots 0 to 5 until the total reaches max_count, so 8 becomes
        // one lot of 10 and 15 becomes two.
        for (int i=0;i<max_count;)
        {
            int g = UnityEngine.Random.Range(0, 6);
            i += 10;
            goods[g] += 10;

        }

        if (UnityEngine.Random.Range(0,5) == 1)
        {
            goods[6]+=1;
        }

        if (UnityEngine.Random.Range(0,15) == 1)
        {
            goods[8]+=1;
        }
        if (UnityEngine.Random.Range(0,10) == 1)
        {
            goods[7]+=1;
        }


        return goods;


    }

    public void OnDeactivate()
    {
        // Objects with a controller survive; all others are destroyed.
        if (!controller)
        {
            Destroy(gameObject);
        }
    }
}
