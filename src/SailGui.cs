/// <summary>
/// In-game HUD drawn by guiCamera, whose controls are 3D objects on World.GUI_LAYER. Update
/// raycasts the first touch into that layer and dispatches by the object hit: firing, special ammo,
/// the map, or wheel steering. A touch that begins on nothing fires instead. Update also rewrites
/// turn and overviewDown every frame. updateIndicators runs every 0.05 s and pushes ship and hold
/// progress into the bars, refreshing counters and the level text only when their cached values
/// change.
/// </summary>
public class SailGui : UnityEngine.MonoBehaviour
{
	public UnityEngine.Camera guiCamera;
	public Ship ship;
	public ControllerSail sail;
	public Sector fireSector;
	public Sector additionFireSector;
	
	public Bar lifeBar;
	public Bar cargoBar;
	public Bar pointsBar;
	
	public UnityEngine.TextMesh levelText;

	public UnityEngine.GameObject fire;
	public UnityEngine.GameObject overview;

	public UnityEngine.GameObject knippel;
	public UnityEngine.TextMesh knippelText;

	public UnityEngine.GameObject bomb;
	public UnityEngine.TextMesh bombText;

	public UnityEngine.GameObject carcass;
	public UnityEngine.TextMesh carcassText;

	public UnityEngine.Transform dashboardTransform;
	public UnityEngine.Transform overviewTransform;
	public UnityEngine.GameObject skills;
	public UnityEngine.Transform fireTransform;

	public bool overviewDown;
	public float turn;

	public Cursor targetsCursor;
	
	private UnityEngine.Transform mainCameraTransform;

	public void Render ()
	{
		guiCamera.Render();
	}
	
	public UnityEngine.Transform compas;
	public UnityEngine.Transform wheel;
	public UnityEngine.Transform wheelObj;

	UnityEngine.Vector3 local;
	
	public UnityEngine.GameObject questPointerSource;

	/// <summary>
	/// −1 differs from any count of zero or more, so the first updateIndicators run always
	/// refreshes each counter.
	/// </summary>
	int prevBombCount = -1;
	int prevKnippelCount = -1;
	int prevCarcassCount = -1;
	int prevLevel = -1;
	
	private void Start ()
	{
		mainCameraTransform = UnityEngine.Camera.main.transform;
		
		// Invoked by method name, so renaming updateIndicators silently stops the updates.
		InvokeRepeating("updateIndicators", 0.1f, 0.05f);

		// A height/width ratio of 0.75 (4:3, for example 1024×768) gets a shrunk, shifted
		// dashboard and fire button.
		if (UnityEngine.Mathf.Approximately(UnityEngine.Screen.height / (float)UnityEngine.Screen.width, 0.75f))
		{
			dashboardTransform.position = new UnityEngine.Vector3(0.28f, 0, -1.94f);
			dashboardTransform.localScale = UnityEngine.Vector3.one * 0.63f;
			
			fireTransform.position = new UnityEngine.Vector3(-1.72f, 0, 0);
			fireTransform.localScale = UnityEngine.Vector3.one * 0.612f;
			
			wheelObj.transform.position = new UnityEngine.Vector3(2.568512f, 0, 2.704573f);
		}
		
		targetsCursor.targets = ship.radar.targets;
		
		if (!Game.UseWheel) {
			// In tilt mode the wheel is deactivated, so it cannot be hit by the raycast.
			wheelObj.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void Update ()
	{
		if (sail.controller.skillPoints > 0)
		{
			skills.active = true;
		}
		else
		{
			skills.active = false;
		}
		
		// Both values are cleared each frame, so they hold only while a touch keeps hitting their
		// control.
		overviewDown = false;
		
		turn = 0;
		
		foreach (UnityEngine.Touch touch in UnityEngine.Input.touches)
		{
			UnityEngine.Ray ray = guiCamera.ScreenPointToRay(touch.position);
			
			UnityEngine.RaycastHit hit;
			
			if (
				UnityEngine.Physics.Raycast(ray, 
				                 out hit, 
				                 10, 
				                 1 << World.GUI_LAYER))
			{
				UnityEngine.MonoBehaviour.print(hit.collider.gameObject.name);
				UnityEngine.GameObject go = hit.collider.gameObject;
				
				if (go == fire)
				{
					ship.Fire();
				}
				else if (go == knippel)
				{
					ship.FireKnippel(sail.controller.hold);
				}
				else if (go == bomb)
				{
					ship.FireBomb(sail.controller.hold);
				}
				else if (go == carcass)
				{
					ship.FireCarcass(sail.controller.hold);
				}
				else if (go == overview)
				{
					overviewDown = true;
				}
				else if (go == compas.gameObject)
				{
					sail.controller.SetState("Map");
				}
				else if (go == wheelObj.gameObject)
				{
					// The touch is projected onto the wheel's flat plane. The angle from local
					// right (0–180°) divided by 35 gives turn. A point at local (0, 0, −1) gives
					// 90/35 ≈ 2.57, and a positive z makes turn negative.
					local = wheelObj.InverseTransformPoint(hit.point);
					local.y = 0;
					
					float angle = UnityEngine.Vector3.Angle(UnityEngine.Vector3.right, local);
					
					turn = angle / 35;
					
					if (local.z > 0) turn = -turn;
				}
				else if (go == skills)
				{
					sail.controller.SetState("Map");
				}
			}
			else if (touch.phase == UnityEngine.TouchPhase.Began)
			{
				ship.Fire();
			}
			
			// Only the first touch is ever processed.
			break;
		}
		
		// The compass faces the camera-space backward direction, flattened to the horizontal
		// plane.
		UnityEngine.Vector3 mainWindVelocity =
				mainCameraTransform.InverseTransformDirection(-UnityEngine.Vector3.forward);
		mainWindVelocity.y = 0;
		compas.rotation = 
				UnityEngine.Quaternion.LookRotation(mainWindVelocity);
		
		if (wheelObj)
		{
			// The wheel eases toward the last touched direction, because local keeps its value
			// between frames.
			wheel.rotation =
				UnityEngine.Quaternion.Lerp(
					wheel.rotation, 
					UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.up, local), 
					UnityEngine.Time.deltaTime * 3);
		}
	}
	
	void updatePointers ()
	{
	}
	
	void updateIndicators ()
	{
		Hold hold = sail.hold;
		
		lifeBar.progress = ship.GetLifeProgress();
		fireSector.progress = ship.FireProgress();
		cargoBar.progress = hold.fullness;
		pointsBar.progress = sail.controller.pointsProgress;
		additionFireSector.progress = ship.AdditionalFireProgress();
		
		{
			int count = hold.GetCount(Good.Bomb);
			
			if (count != prevBombCount)
			{
				prevBombCount = count;

				// Deactivating the button when the count is zero hides it and stops its collider
				// being hit.
				bomb.gameObject.SetActiveRecursively(count > 0);

				bombText.text = count.ToString();
			}
		}

		{
			int count = hold.GetCount(Good.Carcass);
			
			if (count != prevCarcassCount)
			{
				prevCarcassCount = count;
				
				carcassText.text = count.ToString();
				
				carcass.gameObject.SetActiveRecursively(count > 0);
			}
		}
		
		{
			int count = hold.GetCount(Good.Knippel);
			
			if (count != prevKnippelCount)
			{
				prevKnippelCount = count;
				
				knippelText.text = count.ToString();
				
				knippel.gameObject.SetActiveRecursively(count > 0);
			}
		}
		
		if (prevLevel != sail.controller.level)
		{
			prevLevel = sail.controller.level;
			
			// The level is stored zero-based and shown one-based.
			levelText.text = (sail.controller.level + 1).ToString();
		}
	}
}
