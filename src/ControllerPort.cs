/*
 * Runs the in-port screen. Start aims the camera operator at the port from the ship's side, stops
 * the ship, clears its group and starts music. Compose draws the wallpaper, port title and money
 * each frame, along with buttons that hand control to the Market, Shipyard, Help or Sail states.
 * Setting sail saves progress before the state switches.
 */
using System;
using UnityEngine;

public class ControllerPort : GuiControllerState {
    public Texture wallpaper;
    public Texture textureMarket;
    public Texture textureShipyard;
    public Texture textureSetSail;
    public Texture textureInfo;
	public AudioClip music;

	public AudioClip[] sailMusic;
	
    protected override void Start() {
        base.Start();
		
        // This is the unit vector from port toward ship plus straight up; with the ship due east
        // it is (1,1,0), so the camera sits 30 east of and 30 above the port, about 42 units away.
        var dirToShip = Vector3.Normalize(ship.position - port.transform.position) + Vector3.up;
		oper.look = port.transform.position;
        oper.point = oper.look + dirToShip * 30;
		
		ship.Stop();
		ship.group = 0;

		// A port's own music wins; the controller's clip is only the fallback.
		if (port.music) {
			print("Play port music");
			Game.sharedGame.PlayMusic(port.music);
		} else {
			print("Play controller music");
			Game.sharedGame.PlayMusic(music);
		}
		
		Resources.UnloadUnusedAssets();
	}

    protected override void Compose(Rect bounds) {
        GUI.DrawTexture(bounds.Resize(1, 0, 298, bounds.height), wallpaper);

        GUI.Label(new Rect(40, 40, 660, 100), port.title, "LabelTitle");

		GUI.Label(bounds.Inset(20).Resize(0.3f, 1, 200, 100), string.Format("$ {0}", controller.moneys), "LabelTitle");

        if (GUI.Button(new Rect(bounds.xMax-330, 0, 200, 200), textureMarket)) {
			PlayTap();
            market();
        }

        if (GUI.Button(new Rect(bounds.xMax-255, 210, 200, 200), textureShipyard)) {
			PlayTap();
            shipyard();
        }
		// The warning shows beside the shipyard button while the ship's life progress is under
		// 0.3.
		if (ship && ship.GetLifeProgress() < 0.3f) {
			GUI.Label(new Rect(bounds.xMax-900, 210, 650, 200), "You should to repair the ship.", "LabelTitle");
		}

        if (GUI.Button(new Rect(bounds.xMax-250, 420, 200, 200), textureSetSail)) {
			PlayTap();
            sail();
        }
        // Escape sets sail from port the same way the sail button does, once per press.
        if (Input.GetKeyDown(KeyCode.Escape)) {
        	PlayTap();
            sail();
        }
				
	    if (GUI.Button(new Rect(20, 420, 200, 200), textureInfo)) {
			PlayTap();
			controller.SetState("Help");
		}
    }
	
    void sail() {
        var dir = port.transform.forward;
		// Zeroing y keeps the ship level when it is turned to the port's heading.
		dir.y = 0;

        ship.transform.rotation = Quaternion.LookRotation(dir);
		
		controller.Save();
        controller.SetState("Sail");
		// Random.Range with ints excludes the upper bound, so any clip in sailMusic can be picked.
		Game.sharedGame.PlayMusic(sailMusic[UnityEngine.Random.Range(0, sailMusic.Length)]);
    }
	
	void market() {
        controller.SetState("Market");
    }

    void shipyard() {
        controller.SetState("Shipyard");
    }

	void buyFullVersion() {
		Game.sharedGame.BuyFullVersion();
	}
}
