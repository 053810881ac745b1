// The start: builds the menu and Sail scenes and the Resources prefabs from the game's classes, as the editor had them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	const string moreGamesUrl = "https://example.com/more-games";
	const string rateUrl = "https://example.com/rate";
	// The player's ships carry a hull collider on their own layer, the only one that quest offers see.
	const int hullLayer = 11, offerLayer = 16;

	// Set by Register for the Sail scene builder (and the screens front-end).
	static GameObject controllerObject;
	/// <summary>
	/// Player ship prefabs keyed by title. Towns, the first battle's respawn and the starting ship
	/// take ships from here.
	/// </summary>
	static Dictionary<string, Ship> fleet;
	/// <summary>
	/// AI variants of the same six hulls, in the same order as ships() builds them.
	/// </summary>
	static Ship[] aiFleet;
	/// <summary>
	/// quests holds the prefabs that sail copies under the Controller. islands is indexed like the
	/// isles triples.
	/// </summary>
	static GameObject[] quests, islands;
	/// <summary>
	/// Missile and pickup prefabs that sail hands to World.
	/// </summary>
	static Kernel kernel;
	static Knippel knippel;
	static Carcass carcass;
	static Bomb bomb;
	static Crate crate, medkit;
	static Garbage[] garbages;
	static QuestPointer pointer;
	static ParticleEmitter smoke;
	static GameObject explosion, splash;

	static partial void buildScreensMenu();
	static partial void addScreens(GameObject controller);

	public static void Register(string list)
	{
		bool screens = list == "screens";
		// Over all 32 layers, the hull layer collides only with the offer layer and the offer
		// layer only with the hull layer. Hull colliders therefore touch nothing but quest offers.
		for (int i = 0; i < 32; i++)
		{
			Physics.IgnoreLayerCollision(hullLayer, i, i != offerLayer);
			Physics.IgnoreLayerCollision(offerLayer, i, i != hullLayer);
		}
		// Builds the prefabs before either scene is registered, because the scene builders read
		// the static fields filled here.
		prefabs();
		if (screens) Engine.RegisterScene(0, "MainMenu", () => buildScreensMenu());
		else Engine.RegisterScene(0, "MainMenu", menu);
		Engine.RegisterScene(1, "Sail", () => {
			sail();
			// Runs after sail so controllerObject is already set.
			if (screens) addScreens(controllerObject);
		});
	}

	/// <summary>
	/// Position is local to parent, or world position when there is no parent.
	/// </summary>
	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// An object with a mesh and a renderer, its material named after it.
	static GameObject vis(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		// Without a parent, the object is made through Engine.Prefab as a prefab rather than
		// placed under anything.
		GameObject go = parent ? obj(name, parent, x, y, z) : Engine.Prefab(name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().sharedMaterial = mat(name);
		return go;
	}

	static T add<T>(GameObject go) where T : Component
	{
		return fill(go.AddComponent<T>());
	}

	/// <summary>
	/// Blank 1×1 textures, empty clips and materials that only carry a name.
	/// </summary>
	static Texture tex(string name) { return new Texture2D(1, 1) { name = name }; }
	static AudioClip snd(string name) { return new AudioClip { name = name }; }
	static Material mat(string name) { return new Material("") { name = name }; }

	// Art and sound the editor assigned: blank placeholders named after their field.
	static T fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null) continue;
			Type t = f.FieldType;
			if (t == typeof(Texture)) f.SetValue(c, tex(f.Name));
			else if (t == typeof(AudioClip)) f.SetValue(c, snd(f.Name));
			else if (t == typeof(Material)) f.SetValue(c, mat(f.Name));
			else if (t == typeof(GUISkin)) f.SetValue(c, new GUISkin { name = f.Name });
		}
		return c;
	}

	static GameObject prefab(string path)
	{
		// The object is named after the last path segment, so "Ships/AI/Brig" gives "Brig". It is
		// registered under the full path, which ResetQuest later loads.
		GameObject go = Engine.Prefab(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Register(path, go);
		return go;
	}

	static GameObject live(GameObject source, GameObject parent, float x, float z)
	{
		// The copy keeps the source's name and is placed on the water at y 0.
		GameObject go = (GameObject)Object.Instantiate(source);
		go.name = source.name;
		go.transform.parent = parent ? parent.transform : null;
		go.transform.position = new Vector3(x, 0, z);
		return go;
	}

	// A one-shot effect: an emitter that removes itself once started.
	static GameObject fx(string name)
	{
		GameObject go = Engine.Prefab(name);
		ParticleEmitter e = go.AddComponent<ParticleEmitter>();
		// A fixed 20 particles per emission.
		e.minEmission = e.maxEmission = 20;
		go.AddComponent<RemoveObject>();
		return go;
	}

	static T missile<T>(string name) where T : Missile
	{
		GameObject go = vis(name);
		// Every missile gets a sphere collider of radius 0.2.
		go.AddComponent<SphereCollider>().radius = 0.2f;
		return go.AddComponent<T>();
	}

	static Ship ship(string path, float life, float speed, int cargo, int cannons, float damage, int price, int level)
	{
		GameObject go = prefab(path);
		go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>().radius = 2;
		// The ResourceRef path lets the ship be found again under Resources by its full path.
		go.AddComponent<ResourceRef>().path = path;
		Ship s = add<Ship>(go);
		s.title = go.name;
		s.life = life;
		s.speed = speed;
		s.cargoCapacity = cargo;
		s.cannonCount = cannons;
		s.cannonDamage = damage;
		s.price = price;
		// level is the requiredLevel value; for example, the Galleon is given 6.
		s.requiredLevel = level;
		// Ships share the smoke emitter built earlier in prefabs, which must therefore exist
		// before ships are made.
		s.smokeSource = smoke;
		s.model = vis("Model", go);
		s.model.tag = "MainRenderer";
		add<Trail>(obj("Trail", go));
		vis("LifeBar", go, 0, 5, 0).AddComponent<LifeBar>();
		return s;
	}

	static Ship[] ships(bool ai)
	{
		// The player and AI fleets use the same six stat lines under different folders.
		string d = ai ? "Ships/AI/" : "Ships/";
		Ship[] a = {
			ship(d + "Boat", 60, 1.5f, 40, 1, 5, 3000, 0),
			ship(d + "Sloop", 150, 1.6f, 100, 2, 10, 10000, 0),
			ship(d + "Brig", 300, 1.5f, 200, 3, 15, 30000, 2),
			ship(d + "Corsair", 250, 1.9f, 120, 3, 15, 40000, 3),
			ship(d + "Frigate", 500, 1.7f, 250, 4, 20, 80000, 4),
			ship(d + "Galleon", 800, 1.4f, 500, 6, 25, 200000, 6),
		};
		foreach (Ship s in a)
		{
			// AI ships get ShipAI. Player ships instead get a Hull child on hullLayer, the only
			// collider that triggers quest offers.
			if (ai) s.gameObject.AddComponent<ShipAI>();
			else
			{
				GameObject hull = obj("Hull", s.gameObject);
				hull.layer = hullLayer;
				hull.AddComponent<SphereCollider>().radius = 2;
			}
		}
		return a;
	}

	static void prefabs()
	{
		// Order matters here: smoke and explosion exist before the ships and bombs that reference
		// them, and fleet exists before questPrefabs reads it.
		fill(prefab("Game").AddComponent<Game>());
		GameObject sm = Engine.Prefab("ShipSmoke");
		smoke = sm.AddComponent<ParticleEmitter>();
		smoke.minEmission = 2;
		smoke.maxEmission = 4;
		explosion = fx("Explosion");
		splash = fx("WaterSplash");
		fleet = new Dictionary<string, Ship>();
		foreach (Ship s in ships(false)) fleet[s.title] = s;
		aiFleet = ships(true);
		// Finds an AI ship by title, or returns null when none matches.
		Ship ai(string name) { return Array.Find(aiFleet, s => s.title == name); }

		// The fireship is kept out of aiFleet, so Generator never receives it; only the Pirates
		// quest uses it.
		Ship fireship = ship("Ships/AI/Fireship", 60, 2.2f, 10, 1, 5, 4000, 0);
		fireship.gameObject.AddComponent<Kamikaze>();
		// A bomb carried ahead on the bow. It is set as sent by the fireship, with power 150.
		Bomb charge = vis("Bomb", fireship.gameObject, 0, 1, 2).AddComponent<Bomb>();
		charge.sender = fireship.gameObject;
		charge.explosionSource = explosion;
		charge.power = 150;

		// Index i here must match triple i of isles. The first four are the port islands.
		string[] names = { "North Isle", "East Isle", "South Isle", "West Isle", "Reef", "Cape", "Guild Isle", "Lighthouse" };
		islands = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject go = islands[i] = prefab("Islands/" + names[i]);
			go.layer = World.ISLAND_LAYER;
			// The collider radius is the island's third isles value, so South Isle gets 40.
			go.AddComponent<SphereCollider>().radius = isles[i * 3 + 2];
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>().sharedMaterial = mat(names[i]);
		}

		kernel = missile<Kernel>("Kernel");
		knippel = missile<Knippel>("Knippel");
		// The two planks sit 0.5 to either side of the shot's centre.
		knippel.plank1 = vis("Plank1", knippel.gameObject, 0.5f, 0, 0).AddComponent<Plank>();
		knippel.plank2 = vis("Plank2", knippel.gameObject, -0.5f, 0, 0).AddComponent<Plank>();
		carcass = missile<Carcass>("Carcass");
		carcass.fireSource = Engine.Prefab("Fire").AddComponent<Fire>();
		// The flames emitter is a child of the carcass's fire prefab.
		ParticleEmitter flames = obj("Flames", carcass.fireSource.gameObject).AddComponent<ParticleEmitter>();
		flames.minEmission = flames.maxEmission = 10;
		bomb = vis("Bomb").AddComponent<Bomb>();
		bomb.explosionSource = explosion;
		// Only the bomb is put in the player's group here.
		bomb.group = World.MY_GROUP;
		crate = add<Crate>(vis("Crate"));
		medkit = add<Crate>(vis("Medkit"));
		garbages = new Garbage[] { vis("Barrel").AddComponent<Garbage>(), vis("Debris").AddComponent<Garbage>() };
		pointer = vis("QuestPointer").AddComponent<QuestPointer>();
		questPrefabs(ai, fireship);
	}

	static T quest<T>(string name, GameObject parent, float x, float z, string title, string description, string task, int points,
		string complete, string fail = "") where T : Quest
	{
		string path = "Quests/" + name;
		// Without a parent, the quest becomes a prefab registered at "Quests/" + name. With one,
		// it is a plain child. Both carry that path in ResourceRef.
		GameObject go = parent ? obj(name, parent) : prefab(path);
		go.transform.position = new Vector3(x, 0, z);
		go.AddComponent<ResourceRef>().path = path;
		T q = add<T>(go);
		// Only the opening fight is told with slides; the others show their actor and texts.
		if (!(q is FirstBattleQuest)) q.descriptionSlide = q.completeSlide = q.failSlide = null;
		q.title = title;
		q.description = description;
		q.task = task;
		q.points = points;
		q.completeMessage = complete;
		q.failMessage = fail;
		return q;
	}

	// Islands: x, z, radius; the first four hold the ports (x, z): Northport, Eastport, Southport and Westport.
	static readonly float[] isles = { 0, 340, 30, 440, 300, 30, 200, -340, 40, -390, -150, 35, -200, 370, 20, -300, 40, 25, 300, 150, 20, 120, 120, 15 };
	/// <summary>
	/// One x, z pair per port, in port index order; Eastport (index 1) is at 400, 300.
	/// </summary>
	static readonly float[] ports = { 0, 300, 400, 300, 200, -290, -345, -150 };

	// A quest is offered where the player's ship enters a trigger: a port (with the port's own), an island's shore, a point at sea.
	static T offer<T>(T q, int isle) where T : Quest
	{
		// Indexes 0 to 3 use the port with a trigger radius of 20. Other indexes use the island
		// with its radius plus 8: isle 5 gives -300, 40 with radius 33.
		return isle < 4 ? offer(q, ports[isle * 2], ports[isle * 2 + 1], 20) : offer(q, isles[isle * 3], isles[isle * 3 + 1], isles[isle * 3 + 2] + 8);
	}

	static T offer<T>(T q, float x, float z, float radius) where T : Quest
	{
		// The trigger is a child of the quest on offerLayer, so only a player hull entering it
		// sets it off.
		GameObject go = obj("QuestPort", q.gameObject);
		go.transform.position = new Vector3(x, 0, z);
		go.layer = offerLayer;
		go.AddComponent<QuestPort>();
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = radius;
		return q;
	}

	static T battle<T>(T q, float radius, params Ship[] enemies) where T : BattleQuest
	{
		// Enemies are stored as given, including null entries.
		q.battleRadius = radius;
		q.enemies = enemies;
		return q;
	}

	static DeliveryQuest delivery(GameObject parent, string name, Good good, float x, float z, string port)
	{
		// Sugar for Eastport, for example, asks for 20 Sugar and gives 150 points.
		DeliveryQuest q = quest<DeliveryQuest>(name, parent, x, z, good + " for " + port, port + " has run out of " + good + ".",
			"Bring 20 " + good + " to the " + port + " pier.", 150, "The " + good + " is delivered.");
		q.good = good;
		q.goodCount = 20;
		q.crateSource = vis("DeliveryCrate").AddComponent<DeliveryQuestCrate>();
		return q;
	}

	static void questPrefabs(Func<string, Ship> ai, Ship fireship)
	{
		// The opening fight is centred at the origin with a battle radius of 60.
		FirstBattleQuest first = battle(quest<FirstBattleQuest>("FirstBattle", null, 0, 0, "The first battle",
			"Pirates have cornered your frigate. Beat them off!", "Sink the pirate ships.", 100,
			"The battle is over. The frigate goes back to the navy; you get a sloop and $5,000 to make your own fortune at sea."),
			60, ai("Sloop"), ai("Sloop"), null, ai("Brig"));
		first.respawnShip = fleet["Sloop"];
		// The respawn point is 150 along z from the quest.
		first.respawnPoint = obj("RespawnPoint", first.gameObject, 0, 0, 150).transform;
		SailQuest letter = quest<SailQuest>("Letter", null, 400, 300, "A letter for Eastport",
			"The harbour master of Northport needs a letter carried to Eastport.", "Sail to Eastport.", 50,
			"The letter is delivered. The harbour master of Eastport thanks you.");
		// The quest position of 400, 300 is Eastport's port position.
		letter.portName = "Eastport";
		EscortQuest escort = quest<EscortQuest>("Escort", null, 0, 240, "Escort the merchant",
			"A merchant brig asks for your protection on the way to Northport.", "Bring the brig to Northport.", 200,
			"The merchant is safe in Northport.", "The merchant brig was sunk.");
		escort.escortSource = ai("Brig");
		DestroyQuest corsair = battle(quest<DestroyQuest>("Corsair", null, 250, -150, "Hunt the corsair",
			"A corsair preys on ships north of Southport.", "Sink the corsair.", 250, "The corsair is sunk."), 60);
		corsair.destroySource = ai("Corsair");
		ProtectQuest fishers = battle(quest<ProtectQuest>("Fishers", null, -100, -250, "Protect the fishers",
			"Raiders attack the fishing boats east of Westport.", "Drive off the raiders.", 200,
			"The fishers are safe.", "The fishing boat was sunk."), 60, ai("Sloop"), ai("Sloop"));
		fishers.protectSource = ai("Boat");
		FolderQuest guild = quest<FolderQuest>("Guild", null, 300, 150, "The merchants' guild",
			"The guild has two cargoes waiting for a captain.", "Deliver both cargoes.", 300, "The guild pays you well.");
		// The guild groups the deliveries made under it.
		guild.gameObject.AddComponent<QuestSequence>().defaultTitle = "Cargoes";
		// The null pass makes the standalone "Quests/Sugar" and "Quests/Rum" prefabs. The guild
		// pass makes the same two quests as children of the guild.
		foreach (GameObject p in new[] { null, guild.gameObject })
		{
			delivery(p, "Sugar", Good.Sugar, 403, 300, "Eastport");
			delivery(p, "Rum", Good.Rum, 0, 303, "Northport");
		}
		// The eight offered quests and where they trigger: the first battle at the origin with
		// radius 6, Letter in Northport, Escort at the Reef, Corsair at Southport, Fishers at
		// Westport, Reef at the Lighthouse, Pirates at the Cape, Guild at Guild Isle.
		Quest[] list = {
			offer(first, 0, 0, 6), offer(letter, 0), offer(escort, 4), offer(corsair, 2), offer(fishers, 3),
			offer(quest<SailToQuest>("Reef", null, -200, 330, "The western reef", "The lighthouse keeper asks you to chart the reef west of Northport.",
				"Sail to the reef.", 80, "The reef is charted."), 7),
			offer(battle(quest<BattleQuest>("Pirates", null, -250, 100, "Pirates at the cape",
				"Pirates shelter under a tower on the western cape.", "Sink the pirates.", 300, "The cape is free of pirates."),
				60, ai("Corsair"), null, fireship, ai("Brig")), 5),
			offer(guild, 6),
		};
		// Only these eight go into quests; the standalone delivery prefabs are not placed in the
		// scene.
		quests = Array.ConvertAll(list, q => q.gameObject);
	}

	static UILabel label(string name, GameObject parent, string text = "")
	{
		UILabel l = obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// A button the player clicks by name; its UIButtonMessage calls fn on target (itself without one).
	static UIButton btn(string name, GameObject parent, Component target = null, string fn = null)
	{
		GameObject go = obj(name, parent);
		if (fn != null)
		{
			UIButtonMessage m = go.AddComponent<UIButtonMessage>();
			// With no target, the message goes to the button's own object.
			m.target = target ? target.gameObject : go;
			m.functionName = fn;
		}
		return go.AddComponent<UIButton>();
	}

	/// <summary>
	/// A button that switches to panel through GuiPanelShow.
	/// </summary>
	static GameObject show(string name, GameObject parent, GameObject panel)
	{
		GameObject go = btn(name, parent).gameObject;
		go.AddComponent<GuiPanelShow>().panel = panel;
		return go;
	}

	static UICheckbox check(string name, GameObject parent, Component receiver, string fn)
	{
		UICheckbox c = obj(name, parent).AddComponent<UICheckbox>();
		c.eventReceiver = receiver.gameObject;
		c.functionName = fn;
		return c;
	}

	static void moneys(GameObject parent)
	{
		GameObject go = obj("Moneys", parent);
		go.AddComponent<UILabel>();
		go.AddComponent<GuiMoneys>();
	}

	/// <summary>
	/// go returns the new child so the caller can hang labels and buttons under it.
	/// </summary>
	static T item<T>(string name, GameObject parent, out GameObject go) where T : Component
	{
		go = obj(name, parent);
		return add<T>(go);
	}

	static void menu()
	{
		// The menu GUI sits 5000 below the sea. Its camera sees only the GUI layer, which the end
		// of menu gives every object under the root.
		GameObject root = obj("GuiRoot", null, 0, -5000, 0);
		GuiRoot gui = root.AddComponent<GuiRoot>();
		root.AddComponent<AndroidInApp>();
		GameObject cam = obj("GuiCamera", root, 0, 0, -10);
		Camera gc = cam.AddComponent<Camera>();
		gc.cullingMask = 1 << World.GUI_LAYER;
		gc.orthographic = true;
		gc.orthographicSize = 6;
		cam.AddComponent<UICamera>();
		gui.hint = label("Hint", root);
		gui.hint.gameObject.AddComponent<Animation>();
		GameObject all = obj("Panels", root);
		// 22 panels, kept in this order in GuiPanels.panels.
		string[] names = { "Start", "MainMenu", "MoreGames", "Slots", "Difficulty", "Options", "Coins", "Purchase", "Message",
			"Question", "Sail", "Map", "Journal", "Skills", "Hold", "Port", "Market", "Shipyard", "Upgrade", "BuyShip", "Quest", "Fail" };
		var p = new Dictionary<string, GameObject>();
		foreach (string n in names) p[n] = obj(n, all);
		gui.panels = all.AddComponent<GuiPanels>();
		gui.panels.panels = Array.ConvertAll(names, n => p[n]);
		gui.panels.initialPanel = p["Start"];
		gui.mainMenu = p["MainMenu"];
		gui.sail = p["Sail"];
		gui.port = p["Port"];
		gui.quest = p["Quest"];
		gui.fail = p["Fail"];
		// The Start panel catches input and moves on to MainMenu.
		add<GuiCatch>(p["Start"]).panel = p["MainMenu"];

		GameObject m = p["MainMenu"];
		GuiMainMenu mm = add<GuiMainMenu>(m);
		add<GuiMusic>(m).musics = new[] { snd("menuMusic") };
		show("Play", m, p["Slots"]);
		show("Options", m, p["Options"]);
		btn("Coins", m, gui, "GetMoreCoins");
		show("MoreGames", m, p["MoreGames"]).AddComponent<GuiCatGMG>();
		GuiOpenUrl rate = btn("Rate", m).gameObject.AddComponent<GuiOpenUrl>();
		rate.url = rateUrl;
		rate.buttonName = "Rate";
		mm.leaderboard = btn("Leaderboard", m, mm, "ShowLeaderboard");
		mm.achivements = btn("Achievements", m, mm, "ShowAchivements");

		m = p["MoreGames"];
		label("Text", m, "More sea adventures are waiting for you.");
		GuiopenUrlCatch get = btn("Download", m).gameObject.AddComponent<GuiopenUrlCatch>();
		get.url = moreGamesUrl;
		get.buttonName = "Download";
		get.panel = p["MainMenu"];
		btn("NotNow", m).gameObject.AddComponent<GuiPanelShowCatch>().panel = p["MainMenu"];

		m = p["Slots"];
		add<GuiSlot>(m);
		UIPanel difficult = p["Difficulty"].AddComponent<UIPanel>();
		// Four save slots, with slot 0 to 3 shown as Slot1 to Slot4. Each can open the shared
		// Difficulty panel.
		for (int i = 0; i < 4; i++)
		{
			GameObject go = btn("Slot" + (i + 1), m, null, "Play").gameObject;
			GuiSlotItem si = add<GuiSlotItem>(go);
			si.slot = i;
			si.difficult = difficult;
			si.title = label("Title", go);
			si.eraseButton = btn("Erase", go, si, "Erase");
		}
		show("Back", m, p["MainMenu"]);
		string[] levels = { "Easy", "Normal", "Hard" };
		// Easy, Normal and Hard set difficulty 0, 1 and 2.
		for (int i = 0; i < 3; i++) add<GuiDifficultItem>(btn(levels[i], p["Difficulty"]).gameObject).value = i;
		show("Back", p["Difficulty"], p["Slots"]);

		m = p["Options"];
		GuiOptions op = add<GuiOptions>(m);
		op.music = check("Music", m, op, "MusicChanged");
		op.effects = check("Effects", m, op, "EffectsChanged");
		op.useWheel = check("Wheel", m, op, "UseWheelChanged");
		op.removeAds = btn("RemoveAds", m, op, "RemoveAds");
		btn("Restore", m, op, "RestorePurchases");
		show("Back", m, p["MainMenu"]);

		m = p["Coins"];
		GuiInapp ia = gui.inapp = add<GuiInapp>(m);
		ia.itemsPanel = obj("Items", m);
		// ids and coins are parallel arrays, so Buy100K sells the first product ID.
		string[] ids = { Game.ios100KCoins, Game.ios300KCoins, Game.ios1MCoins, Game.ios3MCoins }, coins = { "100K", "300K", "1M", "3M" };
		for (int i = 0; i < ids.Length; i++) add<GuiInappItem>(btn("Buy" + coins[i], ia.itemsPanel, null, "Buy").gameObject).productID = ids[i];
		ia.messagePanel = obj("Progress", m);
		ia.state = label("State", ia.messagePanel);
		btn("Back", m, ia, "Back");
		GuiInappState st = gui.inappState = add<GuiInappState>(p["Purchase"]);
		st.state = label("State", st.gameObject);
		btn("Back", st.gameObject, st, "Back");

		GuiMessage ms = gui.message = add<GuiMessage>(p["Message"]);
		ms.title = label("Title", ms.gameObject);
		ms.text = label("Text", ms.gameObject);
		btn("Close", ms.gameObject, ms, "Close");
		GuiQuestion qs = gui.question = add<GuiQuestion>(p["Question"]);
		qs.title = label("Title", qs.gameObject);
		qs.text = label("Text", qs.gameObject);
		btn("Yes", qs.gameObject, qs, "Yes");
		btn("No", qs.gameObject, qs, "No");

		m = p["Sail"];
		GuiSail gs = add<GuiSail>(m);
		gs.mapPanel = p["Map"];
		gs.skillsPanel = p["Skills"];
		gs.fire = btn("Fire", m, gs, "Fire");
		gs.knippel = ammo("Knippel", m, gs, Good.Knippel);
		gs.carcass = ammo("Carcass", m, gs, Good.Carcass);
		gs.bomb = ammo("Bomb", m, gs, Good.Bomb);
		gs.skills = btn("Skills", m, gs, "ShowSkills");
		gs.overview = btn("Overview", m, gs, "OverviewBegin");
		// Pressing the overview button calls OverviewBegin, and a second message calls OverviewEnd
		// on release, so the view lasts while the button is held.
		gs.overview.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		UIButtonMessage release = gs.overview.gameObject.AddComponent<UIButtonMessage>();
		release.target = gs.gameObject;
		release.functionName = "OverviewEnd";
		release.trigger = UIButtonMessage.Trigger.OnRelease;
		btn("Map", m, gs, "ShowMap");
		gs.lifeBar = vis("LifeBar", m, -6, 5, 0).AddComponent<Bar>();
		gs.cargoBar = vis("CargoBar", m, -6, 4.6f, 0).AddComponent<Bar>();
		gs.pointsBar = vis("PointsBar", m, -6, 4.2f, 0).AddComponent<Bar>();
		gs.fireSector = add<Sector>(obj("FireSector", m, -8, -4, 0));
		gs.additionFireSector = add<Sector>(obj("AdditionFireSector", m, -8, -4, 0));
		gs.levelText = label("Level", m, "1");
		gs.targetsCursor = add<Cursor>(obj("Cursor", m));
		gs.targetsCursor.markerSource = vis("TargetMarker").transform;
		gs.targetsCursor.lifebarSource = vis("TargetLife").transform;
		gs.wheel = obj("Wheel", m, 5, -2.5f, -4);
		gs.wheel.transform.rotation = Quaternion.Euler(-90, 0, 0);
		gs.wheel.AddComponent<BoxCollider>().size = new Vector3(3, 0.2f, 3);
		gs.wheelGeometry = vis("WheelGeometry", gs.wheel).transform;
		add<GuiCompas>(vis("Compass", m));

		m = p["Map"];
		GuiMap map = add<GuiMap>(m);
		map.map = obj("Chart", m).AddComponent<UISlicedSprite>();
		map.map.transform.localScale = new Vector3(8, 5, 1);
		map.ship = obj("ShipMark", m).AddComponent<UISlicedSprite>();
		map.quest = obj("QuestMark", m).AddComponent<UISlicedSprite>();
		show("Journal", m, p["Journal"]);
		show("Skills", m, p["Skills"]);
		show("Hold", m, p["Hold"]);
		btn("Exit", m, map, "ExitGame");
		show("Sail", m, p["Sail"]);
		// These four panels carry GuiTimeStop.
		foreach (string n in new[] { "Map", "Journal", "Skills", "Hold" }) p[n].AddComponent<GuiTimeStop>();

		m = p["Journal"];
		GuiMapTask task = add<GuiMapTask>(m);
		task.avatar = vis("Avatar", m).GetComponent<Renderer>();
		task.title = label("Title", m);
		task.description = label("Description", m);
		show("Back", m, p["Map"]);

		m = p["Skills"];
		GuiSkills sk = add<GuiSkills>(m);
		sk.skillsPoints = label("Points", m);
		// Descriptions are looked up by (int)skill, one for each Skills value.
		string[] about = { "Turns the ship faster.", "Tightens the cannon spread.", "Sails faster.", "Gives more critical hits.",
			"Makes repairs cheaper.", "Finds more cargo in wrecks.", "Gets better prices.", "Takes less damage." };
		foreach (Skills v in Enum.GetValues(typeof(Skills)))
		{
			GuiSkillItem si = item<GuiSkillItem>(v.ToString(), m, out GameObject go);
			si.skill = v;
			si.title = label("Title", go);
			si.level = label("Level", go);
			si.description = label("Description", go, about[(int)v]);
			si.up = btn("Up", go, si, "Up");
		}
		show("Back", m, p["Map"]);

		m = p["Hold"];
		add<GuiHold>(m);
		foreach (Good g in Enum.GetValues(typeof(Good)))
		{
			GuiHoldItem hi = item<GuiHoldItem>(g.ToString(), m, out GameObject go);
			hi.good = g;
			hi.title = label("Title", go);
			hi.countLabel = label("Count", go);
			hi.throwButton = btn("Throw", go, hi, "Throw");
		}
		show("Back", m, p["Map"]);

		m = p["Port"];
		GuiPort port = add<GuiPort>(m);
		port.title = label("Title", m);
		port.sail = p["Sail"];
		moneys(m);
		show("Market", m, p["Market"]);
		show("Shipyard", m, p["Shipyard"]);
		btn("SetSail", m, port, "SetSail");
		btn("Coins", m, gui, "GetMoreCoins");

		m = p["Market"];
		GuiMarket mk = add<GuiMarket>(m);
		mk.capacityLabel = label("Capacity", m);
		mk.moneysLabel = label("Moneys", m);
		mk.port = p["Port"];
		foreach (Good g in Enum.GetValues(typeof(Good)))
		{
			GuiMarketItem mi = item<GuiMarketItem>(g.ToString(), m, out GameObject go);
			mi.good = g;
			mi.title = label("Title", go);
			mi.countLabel = label("Count", go);
			mi.priceLabel = label("Price", go);
			mi.sell = btn("Sell", go, mi, "Sell");
			mi.buy = btn("Buy", go, mi, "Buy");
		}
		btn("Trade", m, mk, "Trade");
		btn("Cancel", m, mk, "Cancel");

		m = p["Shipyard"];
		GuiShipyard sy = add<GuiShipyard>(m);
		sy.buyShipButton = show("BuyShip", m, p["BuyShip"]);
		sy.repairButton = btn("Repair", m, sy, "Repair").gameObject;
		show("Upgrade", m, p["Upgrade"]);
		show("Back", m, p["Port"]);
		moneys(m);

		m = p["Upgrade"];
		GuiUpgrade up = add<GuiUpgrade>(m);
		up.cannon = upgrade("Cannon", up);
		up.armor = upgrade("Armor", up);
		up.sails = upgrade("Sails", up);
		show("Back", m, p["Shipyard"]);
		moneys(m);

		m = p["BuyShip"];
		GuiBuyShip bs = add<GuiBuyShip>(m);
		bs.title = label("Title", m);
		bs.info = label("Info", m);
		bs.buy = btn("Buy", m, bs, "Buy");
		bs.prev = btn("Prev", m, bs, "PrevShip");
		bs.next = btn("Next", m, bs, "NextShip");
		bs.shipyard = p["Shipyard"];
		show("Back", m, p["Shipyard"]);
		moneys(m);

		m = p["Quest"];
		GuiQuest gq = add<GuiQuest>(m);
		gq.avatar = vis("Avatar", m).GetComponent<Renderer>();
		gq.title = label("Title", m);
		gq.texture = obj("Slide", m).AddComponent<UITexture>();
		gq.texture.material = mat("slide");
		gq.dragPanel = obj("Scroll", m).AddComponent<UIDraggablePanel>();
		gq.description = label("Description", gq.dragPanel.gameObject);
		gq.ok = btn("OK", m, gq, "Accept").GetComponent<UIButtonMessage>();
		gq.port = p["Port"];
		gq.sail = p["Sail"];

		m = p["Fail"];
		label("Text", m, "Your ship is sunk.");
		btn("Restart", m, add<GuiFail>(m), "Restart");

		// Includes inactive objects, so every panel ends up on the GUI layer.
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = World.GUI_LAYER;
		obj("AdMob").AddComponent<AdMobAdapter>();
	}

	static GuiFireButton ammo(string name, GameObject parent, GuiSail sail, Good good)
	{
		// The function name is "Fire" + name, for example FireKnippel.
		GameObject go = btn(name, parent, sail, "Fire" + name).gameObject;
		GuiFireButton b = add<GuiFireButton>(go);
		b.ammo = good;
		b.label = label("Count", go);
		return b;
	}

	static GuiUpgradeItem upgrade(string name, GuiUpgrade panel)
	{
		// The function name is "Upgrade" + name, for example UpgradeCannon.
		GameObject go = btn(name, panel.gameObject, panel, "Upgrade" + name).gameObject;
		GuiUpgradeItem it = add<GuiUpgradeItem>(go);
		it.priceLabel = label("Price", go);
		// Four on and off stars, one per upgrade level up to the Controller's limit of 4.
		it.starsOn = new UISprite[4];
		it.starsOff = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			it.starsOn[i] = obj("StarOn" + (i + 1), go).AddComponent<UISprite>();
			it.starsOff[i] = obj("StarOff" + (i + 1), go).AddComponent<UISprite>();
		}
		return it;
	}

	static Port town(string title, int i, float heading, params string[] sold)
	{
		// The town stands at port i. Its trigger radius of 20 matches the port offers in offer.
		GameObject t = obj("Town " + title, null, ports[i * 2], 0, ports[i * 2 + 1]);
		Port port = add<Port>(vis(title, t));
		port.title = title;
		SphereCollider c = port.gameObject.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = 20;
		// Ships for sale stand at local x of -12, 0 and 12, in the order given.
		for (int k = 0; k < sold.Length; k++) obj("ShipFake", t, k * 12 - 12, 0, 8).AddComponent<ShipFake>().shipSource = fleet[sold[k]];
		// The town is rotated after its children are placed, so they turn with it.
		t.transform.rotation = Quaternion.Euler(0, heading, 0);
		return port;
	}

	static T target<T>(string title, float x, float z, float life, float radius) where T : Target
	{
		GameObject go = obj(title, null, x, 0, z);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().sharedMaterial = mat(title);
		go.AddComponent<Rigidbody>();
		// The resource path is just the title.
		go.AddComponent<ResourceRef>().path = title;
		go.AddComponent<SphereCollider>().radius = radius;
		T t = add<T>(go);
		t.title = title;
		t.life = life;
		t.smokeSource = smoke;
		return t;
	}

	// A chain of bones, each the first child of the one before.
	static Transform bones(GameObject parent, int count)
	{
		GameObject b = vis("Bone0", parent);
		// Bone1 to the last bone are all made children of Bone0 at local x -1.5; Bone0 is
		// returned.
		for (int i = 1; i < count; i++) vis("Bone" + i, b, -1.5f, 0, 0);
		return b.transform;
	}

	static void sail()
	{
		// The camera starts 20 up and 50 back, pitched down 20 degrees. CameraOperator takes its
		// starting point from this pose.
		GameObject cam = obj("Main Camera", null, 0, 20, -50);
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(20, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<CameraOperator>();
		GameObject sfx = obj("Sfx");
		sfx.AddComponent<AudioSource>();
		sfx.AddComponent<Sfx>();
		obj("GameSetting").AddComponent<GameSetting>();
		obj("EditorGrid").AddComponent<RemoveObject>();

		GameObject w = obj("World");
		w.AddComponent<Activator>();
		w.AddComponent<AudioSource>();
		World world = add<World>(w);
		world.target = cam;
		world.kernelSource = kernel;
		world.knippelSource = knippel;
		world.carcassSource = carcass;
		world.bombSource = bomb;
		world.crateSource = crate;
		world.medkitSource = medkit;
		world.garbages = garbages;
		world.questPointerSource = pointer;
		GameObject water = vis("Water", w);
		water.layer = World.WATER_LAYER;
		// The water mesh has two corner vertices spanning ±500. The box collider below matches
		// that 1000 by 1000 extent.
		water.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-500, 0, -500), new Vector3(500, 0, 500) } };
		world.wavesMaterial = water.GetComponent<Renderer>().sharedMaterial;
		water.AddComponent<BoxCollider>().size = new Vector3(1000, 0.1f, 1000);
		world.water = water.AddComponent<Water>();
		world.water.explosionSource = splash;
		world.cannon = obj("Cannon", w).AddComponent<Cannon>();
		world.splash = obj("Splash", w).AddComponent<ParticleEmitter>();
		world.boom = obj("Boom", w).AddComponent<ParticleEmitter>();
		world.boomSmoke = obj("BoomSmoke", w).AddComponent<ParticleEmitter>();
		world.portTitle = obj("PortTitle", w).AddComponent<TextMesh>();

		ReferenceCreator rc = obj("Islands").AddComponent<ReferenceCreator>();
		rc.resourcePath = "Islands";
		rc.folderName = "IslandRefs";
		rc.colliderRadius = 50;
		// The markers as the editor left them: the Activator loads each island from Resources while in range.
		for (int i = 0; i < islands.Length; i++)
		{
			PrefabRef r = obj(islands[i].name, rc.gameObject, isles[i * 3], 0, isles[i * 3 + 1]).AddComponent<PrefabRef>();
			r.resourceName = rc.resourcePath + "/" + islands[i].name;
			r.radius = isles[i * 3 + 2];
		}
		// Port index and heading for each town, then the hulls its shipyard shows.
		town("Northport", 0, 180, "Boat", "Sloop", "Brig");
		town("Eastport", 1, -90, "Corsair", "Frigate", "Galleon");
		town("Southport", 2, 0, "Brig");
		town("Westport", 3, 90, "Sloop");

		GameObject co = controllerObject = obj("Controller");
		co.AddComponent<Hold>();
		add<Controller>(co);
		// Generator gets a copy of the AI array, so changes to it leave aiFleet untouched.
		add<Generator>(co).ships = (Ship[])aiFleet.Clone();
		// The starting frigate is a direct child of the Controller, which is where findShip looks.
		live(fleet["Frigate"].gameObject, co, 0, -15);
		// Copies each quest at its prefab position under the Controller, where activeQuests finds
		// it and OnDecode removes it before a load.
		foreach (GameObject q in quests) live(q, co, q.transform.position.x, q.transform.position.z);

		Shark shark = target<Shark>("Shark", -300, 0, 80, 1.5f);
		shark.rootBone = bones(shark.gameObject, 5);
		Snake snake = target<Snake>("Sea snake", 150, 150, 300, 1.5f);
		snake.transform.rotation = Quaternion.Euler(-90, 0, 0);
		snake.rootBone = bones(snake.gameObject, 6);
		// The sea creatures, the tower and the fortress are all set to the enemy group.
		snake.group = shark.group = World.ENEMY_GROUP;
		// A trigger on the snake's root bone, 1.5 along x, carries SnakeHead with power 30.
		SphereCollider head = vis("Head", snake.rootBone.gameObject, 1.5f, 0, 0).AddComponent<SphereCollider>();
		head.isTrigger = true;
		head.radius = 2;
		head.gameObject.AddComponent<SnakeHead>().power = 30;
		Tower tower = target<Tower>("Tower", -250, 170, 100, 3);
		tower.group = World.ENEMY_GROUP;
		tower.model = vis("Model", tower.gameObject);
		tower.ruinsMesh = new Mesh { name = "ruinsMesh" };
		tower.finalExplosionSource = explosion;
		// The two fire points stand 8 up, one unit to either side of the tower's centre.
		tower.firePoints = new[] { obj("FirePoint1", tower.gameObject, 1, 8, 0).transform, obj("FirePoint2", tower.gameObject, -1, 8, 0).transform };
		target<Fortress>("Fortress", -300, 120, 400, 6).group = World.ENEMY_GROUP;

		GameObject note = obj("Message");
		// The opening line "Set sail!" is shown on screen and faded by MessageFade.
		note.AddComponent<GUIText>().text = "Set sail!";
		note.AddComponent<MessageFade>();
	}
}
