/*
 * Drives the at-sea state. While a ship exists, each frame reads steering and firing input, then
 * places the camera and sets World.timeScale from how recently opponents were near. Start clears
 * the controller's port, puts the ship in the player's group and sets it moving. OnDisable
 * restores normal time and camera smoothing.
 */
using System;
using UnityEngine;

public class ControllerSail : GuiControllerState {
	public SailGui sailGui;
	private Transform shipTransform;
	private Vector3 forward = Vector3.zero;
	public int turn = 0;
	private float timeAccum = 0;
	private float warCameraDistance = 20f;
	
    protected override void Start() {
        base.Start();
		
        // With port cleared, states that check controller.port, such as the quest dialog, return
        // to Sail.
        controller.port = null;
		
		forward = new Vector3(0, 3, -2);
      
		shipTransform = ship.transform;
		
		ship.group = World.MY_GROUP;
		
		ship.Moving();
		
		sailGui.ship = ship;
		gui = null;
    }
	
    protected override void OnDisable() {
        base.OnDisable();
        Time.timeScale = 1;
        if (oper) {
            oper.smoothTime = 1;
        }
    }
	
    private void ShipHited() {
        oper.bounce = UnityEngine.Random.onUnitSphere;
    }
	
    private void ShipFired(Vector3 point) {
        var dif = ship.transform.position - point;
        // Pushes the camera bounce away from the point fired from, with length 2.
        oper.bounce = dif.normalized*2;
    }
	
    protected override void Update() {
        base.Update();
		
        if (ship) {
            input();
            calculateCameraPos();
        }
    }
    private void input() {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (Game.UseWheel) {
				ship.turnSpeed = sailGui.turn;
			} else {
				var a= Input.acceleration;
		        // Device tilt becomes turn speed scaled by 15, the same factor the arrow keys use;
		        // the sign flips for LandscapeRight.
		        float acceleration = Mathx.Berrier(-a.y, 0.05f) * 15;
				if (Screen.orientation == ScreenOrientation.LandscapeRight) {
					acceleration = -acceleration;
				}
		        ship.turnSpeed = acceleration;
			}

        } else {
            if (Input.GetKeyDown(KeyCode.RightArrow)) {
                turn = 1;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                turn = -1;
            }
            // Releasing either arrow stops turning, even if the other arrow is still held.
            if (Input.GetKeyUp(KeyCode.RightArrow)) {
                turn = 0;
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow)) {
                turn = 0;
            }
            ship.turnSpeed = (15 * turn);
            
            // The else-if chain fires at most one weapon per frame, and Space takes priority.
            if (Input.GetKeyDown(KeyCode.Space)) {
                ship.Fire();
            } else if (Input.GetKeyDown(KeyCode.Keypad1)) {
                ship.FireKnippel(controller.hold);
            } else if (Input.GetKeyDown(KeyCode.Keypad2)) {
                ship.FireCarcass(controller.hold);
            } else if (Input.GetKeyDown(KeyCode.Keypad3)) {
                ship.FireBomb(controller.hold);
            }
			
            // This is reset every frame, so the overview camera lasts only while Up is held.
            sailGui.overviewDown = false;
            if (Input.GetKey(KeyCode.UpArrow)) {
                sailGui.overviewDown = true;
            }
			
            if (Input.GetKeyDown(KeyCode.Tab)) {
				PlayTap();
                controller.SetState("Map");  
            }
        }
		
        if (Input.GetKeyDown(KeyCode.Escape)) {
			PlayTap();
            controller.SetState("Map");
        }
    }
	
    private void calculateCameraDistance() {
        var maxDistance = 25f;
        var pos = shipTransform.position;
        var warRange = ship.GetBallRange()*1.5f;
        // Squaring once lets the opponent checks compare against sqrMagnitude without square
        // roots.
        warRange *= warRange;
        
		float maxSqr = 0;
		ship.radar.EachOpponent((Target op) => {
		    var n = (op.position - pos).sqrMagnitude;
		    if (n < warRange && n > maxSqr) {
		        maxSqr = n;
		    }
        });
		
		// The result is twice the distance of the farthest opponent inside 1.5 times ball range,
		// clamped to 18..25: an opponent 10 away gives 20, and none gives 18.
		warCameraDistance = Mathf.Max(18, Mathf.Min(maxDistance, Mathf.Sqrt(maxSqr)*2));
    }
	
    private Vector3 calculateCenter() {
        var warRange = ship.GetBallRange()*1.5f;
        warRange *= warRange;
        var warCount = 3;
        var pos = shipTransform.position;
        // The ship counts three times in the average: with the ship at the origin and one opponent
        // at (8,0,0), the center is (2,0,0).
        var warCenter = pos*warCount;

		ship.radar.EachOpponent((Target op) => {
		    if ((op.position - pos).sqrMagnitude < warRange) {
		        warCenter += op.position;
		        warCount++;
		    }
        });
		
        return warCenter / warCount;
    }
	
    void calculateCameraPos() {
        var pos = shipTransform.position;
        
        var warEnabled = ship.radar.HasOpponent();
        if (warEnabled) {
            // Any opponent on radar holds the timer at 4, or at 10 within 1.3 times ball range;
            // otherwise it counts down by frame time.
            timeAccum = 4;
            if (ship.radar.HasOpponentOnStrikeDistance(ship.GetBallRange() * 1.3f)) {
                timeAccum = 10;
            }
        } else {
            timeAccum -= Time.deltaTime;
        }
        
        // Time therefore runs at 1 in strike range, at 2 while an opponent is seen and for about
        // four seconds after, at 3 for the next five seconds, and at 4 after that.
        if (timeAccum > 5) {
            World.timeScale = 1;
        } else if (timeAccum > 0){
            World.timeScale = 2;
        } else if (timeAccum > -5){
            World.timeScale = 3;
        } else {
            World.timeScale = 4;
        }
        
		oper.fieldOfView= 60;
        if (sailGui.overviewDown) {
            forward = Vector3.zero;
            oper.point = pos- shipTransform.TransformDirection(new Vector3(0, -1, 2).normalized*17);
            oper.look = pos + shipTransform.forward*100;
			
        } else if (timeAccum > 0) {
            // The combat view direction is captured once in world space on entering combat, so the
            // camera does not swing as the ship turns; the other branches zero it so it is
            // recaptured next time.
            if (forward == Vector3.zero) {
                forward = shipTransform.TransformDirection(new Vector3(0, 1.6f, -1));
            }
            if (Time.frameCount % 30 == 0) {
                calculateCameraDistance();
            }
			
            oper.look = pos;
            oper.point = oper.look + forward.normalized * warCameraDistance;
			
        } else {
            // behind look
			
            forward = Vector3.zero;
            // The camera sits 17 units back along the ship's local direction (0,1,-2), behind and
            // above the ship, and aims 100 units ahead.
            oper.point = pos - shipTransform.TransformDirection(new Vector3(0, -1, 2).normalized*17);
            oper.look = pos + shipTransform.forward*100;
        }
    }
	
    public void Exit() {
        World.timeScale = 1;
		Application.LoadLevel(0);
    }
}
