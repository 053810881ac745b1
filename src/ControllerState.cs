/*
 * Base for controller states: exposes the controller's ship, port, hold and quest as read-through
 * properties, finds the main camera's CameraOperator in Start, checks landscape orientation every
 * frame, unloads unused assets on disable and plays the tap sound.
 */
using UnityEngine;

public class ControllerState : MonoBehaviour {
    [HideInInspector]
    public Controller controller;
    protected CameraOperator oper;
	
    public Ship ship {
        get {
            return controller.ship;
        }
    }

    public Port port {
        get {
            return controller.port;
        }
    }

    public Hold hold {
        get {
            return controller.hold;
        }
    }

    public Quest quest {
        get {
            return controller.quest;
        }
    }
	
    protected virtual void Start() {
        print(GetType() + " start");
        useGUILayout = false;
        oper = Camera.mainCamera.GetComponent<CameraOperator>();
    }
	
    protected virtual void Update () {
		iPhone.CheckLandscapeOrientation();
	}
	
    protected virtual void OnDisable() {
        print(GetType() + " disable");

        Resources.UnloadUnusedAssets();
    }

    protected void PlayTap() {
        Game.sharedGame.PlayTap();
    }
}
