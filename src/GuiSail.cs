/*
 * Drives the sailing screen. Activate, run through Controller.Run, binds the ship, hold and camera
 * operator, starts a coroutine that refreshes the indicators every 0.1 seconds, and updates the
 * ammunition buttons. Each frame, Update turns wheel, tilt or key input into the ship's turn speed
 * and firing. It then places the camera, which also sets World.timeScale from how recently an
 * opponent was seen. Public handlers fire each ammunition type, toggle the overview camera while
 * held, or open the map and skills panels.
 */
using UnityEngine;
using System.Collections;

public class GuiSail : MonoBehaviour {

  /// <summary>
  /// Camera offset direction during battle. Vector3.zero means no direction is chosen yet; it is
  /// then recomputed from the ship's orientation on the next battle frame.
  /// </summary>
  Vector3 forward = Vector3.zero;
  /// <summary>
  /// Battle camera distance from the ship, kept between 18 and 25 by calculateCameraDistance.
  /// </summary>
  float warCameraDistance = 20.0F;

  public GameObject mapPanel;
  public GameObject skillsPanel;
  public UIButton fire;
  public GuiFireButton carcass;
  public GuiFireButton knippel;
  public GuiFireButton bomb;
  public UIButton skills;
  public UIButton overview;

  public Bar lifeBar;
  public Bar cargoBar;
  public Bar pointsBar;  
  public Sector fireSector;
  public Sector additionFireSector;
  public UILabel levelText;
  public Cursor targetsCursor;

  public GameObject wheel;
  public Transform wheelGeometry;

  int currentLevel;
  Controller controller;
  Ship ship;
  Transform shipTransform;
  Hold hold;  
  bool isOverview;
  CameraOperator oper;

  /// <summary>
  /// Battle timer: set to 4 or 10 each frame an opponent is detected, and counting down in seconds
  /// otherwise. It selects both the world time scale and the camera mode.
  /// </summary>
  float timeAccum = 0;

  protected void Awake() {
    useGUILayout = false;
  }

  protected void Start () {
  }

  protected void Activate() {
    Google.analytics.logPageView("Sail");

    Controller.Run(delegate(Controller controller) {
      this.controller = controller;
      ship = controller.ship;
      hold = controller.hold;
      shipTransform = ship.transform;
      // Clearing port marks the player as at sea; GuiQuest.Exit uses this to return to the sail
      // panel.
      controller.port = null;
      // A non-zero value here means the first battle frame after activation uses this world-space
      // offset rather than one taken from the ship's heading.
      forward = new Vector3(0, 3, -2);
      ship.group = World.MY_GROUP;
      ship.Moving();
      oper = CameraOperator.Get();
      // This coroutine runs until OnDisable stops all coroutines.
      StartCoroutine (updateIndicators());  
      targetsCursor.targets = controller.ship.radar.targets;
      print ("Targets:" + targetsCursor.targets);
      wheel.SetActiveRecursively(Game.UseWheel);

      AdMobAdapter.hideBanner(false);

      carcass.UpdateButton();
      knippel.UpdateButton();
      bomb.UpdateButton();
    });    
  }
  
  protected void OnDisable() {    
    StopAllCoroutines ();
  }

  // Update is called once per frame
  protected void Update () {
    if(Time.frameCount % 30 == 0) System.GC.Collect();
    // ship is null until Activate's delegate has run, so input and camera work wait for it.
    if(ship) {
       // Camera
      input();
      calculateCameraPos();
    }
  }

  void calculateCameraDistance () {
    float defaultDistance = 25.0F;

    Vector3 pos = shipTransform.position;
    // The variable first holds the range limit (1.5 times ball range) and is then squared, so
    // distances can be compared without square roots.
    float limitSqr = ship.GetBallRange() * 1.5F;
    limitSqr *= limitSqr;
    float maxSqr = 0;

    ship.radar.EachOpponent(delegate (Target op) {           
      float sqr = (op.position - pos).sqrMagnitude;
      if (sqr < limitSqr && sqr > maxSqr) {
        maxSqr = sqr;
      }
    });
    // Example: ball range 10 gives a limit of 15. The farthest opponent inside that limit at
    // distance 12 gives 24, which is within 18 to 25. One at 8 gives 16, which is raised to 18.
    // With no opponent in range, maxSqr stays 0 and the result is 18.
    warCameraDistance = Mathf.Max (18, Mathf.Min (defaultDistance, Mathf.Sqrt(maxSqr) * 2.0F));
  }

  void calculateCameraPos () {
    Vector3 sp = shipTransform.position;
    bool op = ship.radar.HasOpponent();
    if(op) {
      // An opponent in sight holds the timer at 4 (time scale 2); one within 1.3 times ball range
      // holds it at 10 (time scale 1).
      timeAccum = 4;
      if(ship.radar.HasOpponentOnStrikeDistance(ship.GetBallRange() * 1.3F)) {
        timeAccum = 10;
      }
    } else timeAccum -= Time.deltaTime;

    // Once opponents are gone, the timer counts down from 10 or 4. Above 5 gives scale 1, above 0
    // gives 2, above -5 gives 3, and anything lower gives 4, so empty sea speeds the world up in
    // steps.
    if(timeAccum > 5) World.timeScale = 1;
    else if(timeAccum > 0) World.timeScale = 2;
    else if(timeAccum > -5) World.timeScale = 3;
    else World.timeScale = 4;
    
    oper.fieldOfView = 60;
    if (isOverview) {
      forward = Vector3.zero;
      // The local offset (0, 1, -2) normalized times 17 puts the camera about 7.6 units above and
      // 15.2 behind the ship, looking 100 units ahead.
      oper.point = sp - shipTransform.TransformDirection(new Vector3(0, -1, 2).normalized) * 17;
      oper.look = sp + shipTransform.forward * 100;
    } else if (timeAccum > 0) {
      // The offset is taken once at the start of a battle and then kept in world space, so the
      // camera does not swing while the ship turns.
      if(forward == Vector3.zero) {
        forward = shipTransform.TransformDirection(new Vector3(0, 1.6F, -1));        
      }

      // Distance is recomputed only every 30th frame, and only in battle mode.
      if (Time.frameCount % 30 == 0) {
        calculateCameraDistance();
      }

      oper.look = sp;
      oper.point = oper.look + forward.normalized * warCameraDistance;
    } else {
      forward = Vector3.zero;
      oper.point = sp - shipTransform.TransformDirection(new Vector3(0, -1, 2).normalized) * 17;
      oper.look = sp + shipTransform.forward * 100;
    }
  }

  void input () {    
    float horizontal = 0;
    if(Game.UseWheel) {
      float angle = 0;      
      Collider wheelCollider = wheel.collider;
      // Only the first touch whose ray hits the wheel collider within 10 units steers.
      foreach( Touch touch in Input.touches ) {      
        Ray ray = UICamera.currentCamera.ScreenPointToRay(touch.position);
        RaycastHit hit;
        if(wheelCollider.Raycast(ray, out hit, 10)) {
          Vector3 point = wheel.transform.InverseTransformPoint(hit.point);
          point.y = 0;
          // The angle is measured in the wheel's flattened local plane, and touches on the
          // positive z side turn the other way. Example: a touch 25 degrees from the wheel's right
          // axis gives horizontal 0.5 and a ship turnSpeed of 7.5.
          angle = Vector3.Angle(Vector3.right, point);
          horizontal = angle / 50.0F;
          if(point.z > 0) {
            horizontal = -horizontal;
            angle = -angle;
          }
          break;                
        }
      }
      // The wheel model eases toward the touch angle rather than snapping to it. With no touch,
      // angle stays 0 and the wheel returns to center.
      wheelGeometry.localEulerAngles = Vector3.Lerp(wheelGeometry.localEulerAngles, new Vector3(90, 90 + angle, 0), Time.deltaTime * 3);
    } else {
      horizontal = Mathx.Berrier(-Input.acceleration.y, 0.05F); 
      // Tilt steering is reversed in LandscapeRight so the same physical tilt turns the same way
      // in either landscape orientation.
      if(Screen.orientation == ScreenOrientation.LandscapeRight) {
        horizontal = -horizontal;
      }
    }
    
    // Arrow keys override wheel and tilt input with full turns.
    if(Input.GetKey(KeyCode.RightArrow)) horizontal = 1;
    else if(Input.GetKey(KeyCode.LeftArrow)) horizontal = -1;
    ship.turnSpeed = 15 * horizontal;

    // The else-if chain fires at most one ammunition type per frame, and Space takes priority.
    if(Input.GetKeyDown(KeyCode.Space)) {
      Fire();
    }
    else if(Input.GetKeyDown(KeyCode.Keypad1)) {
      FireKnippel();
    }
    else if(Input.GetKeyDown(KeyCode.Keypad2)) {
      FireCarcass();
    }
    else if(Input.GetKeyDown(KeyCode.Keypad3)) {
      FireBomb();
    }
    // The overview camera lasts only while the up arrow is held.
    if(Input.GetKeyDown(KeyCode.UpArrow)) {
      OverviewBegin();
    } else if(Input.GetKeyUp(KeyCode.UpArrow)) {
      OverviewEnd();
    }
    if(Input.GetKeyDown(KeyCode.Tab)) {
      ShowMap();
    }
    if(Input.GetKeyDown(KeyCode.Escape)) {
      GuiPanels.ShowPanel(mapPanel);
    }
  }

  IEnumerator updateIndicators () {
    while(true) {
      lifeBar.progress = ship.GetLifeProgress();     
      cargoBar.progress = hold.fullness;
      pointsBar.progress = controller.pointsProgress;
      fireSector.progress = ship.FireProgress();
      additionFireSector.progress = ship.AdditionalFireProgress(); 
      // The level label is rewritten only when the controller's level differs from the last shown
      // value, and it displays the level plus one.
      if(currentLevel != controller.level) {
        currentLevel = controller.level;
        levelText.text = (controller.level + 1).ToString();
      }

      // The skills button is visible only while skill points remain.
      skills.gameObject.SetActiveRecursively(controller.skillPoints > 0);      
      yield return new WaitForSeconds(.1F);
    }
  }

  public void Fire() {
    ship.Fire();
  }

  public void FireCarcass() {
    Google.analytics.logButtonEvent("Fire Carcass");    
    // Special ammunition is fired with the controller's hold passed in.
    ship.FireCarcass(controller.hold);
  }

  public void FireKnippel() {
    Google.analytics.logButtonEvent("Fire Knippel");    
    ship.FireKnippel(controller.hold);
  }

  public void FireBomb() {
    Google.analytics.logButtonEvent("Fire Bomb");    
    ship.FireBomb(controller.hold);
  }

  public void OverviewBegin() {
    Google.analytics.logButtonEvent("OverView");    
    isOverview = true;
  }

  public void OverviewEnd() {
    isOverview = false;
  }

  public void ShowMap() {
    Google.analytics.logButtonEvent("Show map");    
    GuiPanels.ShowPanel(mapPanel);
  }

  public void ShowSkills() {
    Google.analytics.logButtonEvent("Show skills");    
    GuiPanels.ShowPanel(skillsPanel);
  }
}
