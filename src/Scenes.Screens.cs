// The start's screens front-end: the MainMenu scene, and the Controller states and SailGui HUD added to the shared Sail scene.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The menu scene of this front-end is a single MainMenu component with placeholder art.
	/// </summary>
	static partial void buildScreensMenu()
	{
		fill(new GameObject("MainMenu").AddComponent<MainMenu>());
	}

	/// <summary>
	/// The presence of ControllerSelectDifficult makes Controller.Start offer difficulty selection
	/// instead of starting a new game at once. SetState finds each state below by its type name.
	/// </summary>
	static partial void addScreens(GameObject controller)
	{
		Controller c = controller.GetComponent<Controller>();
		addState<ControllerSelectDifficult>(c);
		ControllerSail sail = addState<ControllerSail>(c);
		// One texture per Good, in enum order.
		addState<ControllerMap>(c).textureGoods = goodTextures();
		ControllerPort port = addState<ControllerPort>(c);
		port.sailMusic = new AudioClip[] { snd("sailMusic0"), snd("sailMusic1") };
		addState<ControllerMarket>(c).textureGoods = goodTextures();
		addState<ControllerShipyard>(c);
		addState<ControllerUpgrade>(c);
		addState<ControllerBuy>(c);
		ControllerHelp help = addState<ControllerHelp>(c);
		// Each help page pairs one of these texts with the image of the same index.
		help.infos = new string[] {
			"Steer with the arrow keys or the wheel. Hold Up or the overview button to look ahead.",
			"Fire with Space or the fire button. Knippel, carcass and bomb shots (keypad 1, 2, 3) take ammunition from the hold.",
			"Buy goods cheap and sell them dear in other ports. The shipyard repairs, upgrades and sells ships.",
			"Quests are offered in ports and at sea. Finish them for points; points raise your level and give skill points.",
		};
		help.images = new Texture[help.infos.Length];
		// Images are named "images0" to "images3", one for each text.
		for (int i = 0; i < help.images.Length; i++) help.images[i] = tex("images" + i);
		addState<ControllerQuest>(c);
		addState<ControllerFail>(c);
		// Built last, once the Controller and its ship exist, because the HUD stores the
		// Controller's ship.
		sail.sailGui = sailHud(sail, c);
	}

	/// <summary>
	/// Sets the controller and disables the state, so only SetState turns it on.
	/// </summary>
	static T addState<T>(Controller c) where T : ControllerState
	{
		T s = fill(c.gameObject.AddComponent<T>());
		s.controller = c;
		s.enabled = false;
		return s;
	}

	// The sailing HUD: a GUI camera looking down on its buttons, bars and counters, far above the sea.
	static SailGui sailHud(ControllerSail sail, Controller c)
	{
		// The HUD sits 1000 above the sea, away from the world cameras.
		GameObject root = obj("SailGui", null, 0, 1000, 0);
		SailGui g = root.AddComponent<SailGui>();
		g.sail = sail;
		g.ship = c.GetComponentInChildren<Ship>();

		// The camera is 5 above the HUD root and looks straight down, so local x runs right and
		// local z runs up on screen.
		GameObject cam = hudObj("GuiCamera", root, 0, 0);
		cam.transform.localPosition = new Vector3(0, 5, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		g.guiCamera = cam.AddComponent<Camera>();
		// This camera sees only the GUI layer, and hudObj puts every HUD object on that layer.
		g.guiCamera.cullingMask = 1 << World.GUI_LAYER;
		g.guiCamera.orthographic = true;
		// An orthographic size of 3 shows 6 units of z from bottom to top.
		g.guiCamera.orthographicSize = 3;
		cam.AddComponent<UICamera>();

		// The bars stack downward from the dashboard, 0.25 apart, with the level text to their
		// left.
		GameObject dash = hudObj("dashboard", root, 0, -2.2f);
		g.dashboardTransform = dash.transform;
		g.lifeBar = hudBar("lifeBar", dash, 0);
		g.cargoBar = hudBar("cargoBar", dash, -0.25f);
		g.pointsBar = hudBar("pointsBar", dash, -0.5f);
		g.levelText = hudObj("level", dash, -2, 0).AddComponent<TextMesh>();

		GameObject fire = hudObj("fireButtons", root, -4, -1.8f);
		g.fireTransform = fire.transform;
		g.fire = hudButton("fire", fire, 0, 0, 1.2f);
		// Two full-circle sectors under the fire button, 0.7 and 0.5 in radius.
		g.fireSector = hudSector("fireSector", g.fire, 0.7f);
		g.additionFireSector = hudSector("additionFireSector", g.fire, 0.5f);
		g.knippel = hudButton("knippel", fire, 1.5f, -0.5f, 0.8f);
		g.knippelText = hudObj("knippelCount", g.knippel, 0, 0).AddComponent<TextMesh>();
		g.carcass = hudButton("carcass", fire, 1.5f, 0.5f, 0.8f);
		g.carcassText = hudObj("carcassCount", g.carcass, 0, 0).AddComponent<TextMesh>();
		g.bomb = hudButton("bomb", fire, 0, 1.4f, 0.8f);
		g.bombText = hudObj("bombCount", g.bomb, 0, 0).AddComponent<TextMesh>();

		g.overview = hudButton("overview", root, 4.3f, 0, 1);
		g.overviewTransform = g.overview.transform;
		g.skills = hudButton("skills", root, -4.3f, 2.3f, 0.8f);
		g.compas = hudButton("compass", root, 4.3f, 2.2f, 1).transform;
		g.wheelObj = hudButton("wheel", root, 3.8f, -1.6f, 2).transform;
		// The visible geometry is a child of the wheel button.
		g.wheel = hudObj("wheelGeometry", g.wheelObj.gameObject, 0, 0, true).transform;

		g.targetsCursor = hudObj("Cursor", root, 0, 0).AddComponent<Cursor>();
		g.targetsCursor.markerSource = vis("marker").transform;
		g.targetsCursor.lifebarSource = vis("lifebar").transform;
		fill(g.targetsCursor);
		return g;
	}

	/// <summary>
	/// seen chooses between a mesh object with its own material and an empty object. Either way it
	/// sits at local height 0 on the GUI layer.
	/// </summary>
	static GameObject hudObj(string name, GameObject parent, float x, float z, bool seen = false)
	{
		GameObject go = seen ? vis(name, parent, x, 0, z) : obj(name, parent, x, 0, z);
		go.layer = World.GUI_LAYER;
		return go;
	}

	static GameObject hudButton(string name, GameObject parent, float x, float z, float size)
	{
		GameObject go = hudObj(name, parent, x, z, true);
		// A thin box, size by size across the view plane, that clicks can hit.
		go.AddComponent<BoxCollider>().size = new Vector3(size, 0.1f, size);
		return go;
	}

	static Bar hudBar(string name, GameObject parent, float z)
	{
		GameObject go = hudObj(name, parent, 0, z, true);
		// Bar reads this scale at Start, so a progress of 0.5 draws the bar 1.5 wide.
		go.transform.localScale = new Vector3(3, 0.1f, 0.2f);
		return go.AddComponent<Bar>();
	}

	static Sector hudSector(string name, GameObject parent, float radius)
	{
		Sector s = hudObj(name, parent, 0, 0).AddComponent<Sector>();
		// An end angle of 360 draws a whole circle.
		s.endAngle = 360;
		s.radius = radius;
		s.material = mat(name);
		return s;
	}

	static Texture[] goodTextures()
	{
		string[] names = System.Enum.GetNames(typeof(Good));
		Texture[] list = new Texture[names.Length];
		// Names follow Good's order, for example "textureSugar".
		for (int i = 0; i < names.Length; i++) list[i] = tex("texture" + names[i]);
		return list;
	}
}
