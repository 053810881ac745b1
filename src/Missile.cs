/*
 * Moves a projectile under gravity without physics and checks ahead each frame for targets,
 * islands or water. On a hit it moves to the hit point, sends MissileHit to the hit object's
 * ancestors and destroys itself; a missile that hits nothing is destroyed after 10 seconds.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
	
	private const int BALL_LAYER = 12;
	private const int hitMask = (1 << World.TARGET_LAYER) | (1 << World.ISLAND_LAYER) | (1 << World.WATER_LAYER);
	
	public GameObject sender;
	public float power;
	public Vector3 velocity;

	protected Transform _transform;
	private float lifetime = 10.0f;

	protected virtual void Awake() {
		useGUILayout = false;
		_transform = transform;
	}

	protected virtual void Start () {
		Assert.IsNotNull(sender, "Sender must not be NULL");
		// Removes the collider, so hits come only from the linecast in Update.
		Destroy(collider);
		gameObject.layer = BALL_LAYER;
	}

	protected virtual void Update () {
		velocity += Physics.gravity * Time.deltaTime;
		RaycastHit hit;
		// Looks three frames' worth of travel ahead and ignores the sender's own object.
		if (Physics.Linecast(_transform.position, _transform.position + velocity * Time.deltaTime * 3, out hit, hitMask) && hit.collider.gameObject != sender) {
			_transform.position = hit.point;
			hit.collider.SendMessageUpwards("MissileHit", this, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		} else {
			_transform.position += velocity * Time.deltaTime;
			lifetime -= Time.deltaTime;
			if (lifetime < 0) {
				Destroy(gameObject);
			}
		}
	}

	public Vector3 position {
		get {
			return _transform.position;
		}
		set {
			_transform.position = value;
		}
	}

	public virtual void Apply(Target target) {
		
	}
}
