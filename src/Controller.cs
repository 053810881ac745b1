/*
 * Keeps the player's career on one object: money, level, points, skill ranks, the current ship,
 * port and quest. ControllerState components on the same object are kept disabled and switched one
 * at a time by SetState, which picks the one whose type is named "Controller" plus the given name.
 * Shot and hit events are passed to the active state by reflection. Start loads the current save
 * slot through Coder2, goes to difficulty selection, or begins a new game. Ships, quests and
 * targets call back into it, and Save writes the object and its children into the slot as JSON.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Controller : MonoBehaviour {
	/// <summary>
	/// Highest rank of any skill. It is also the 100% mark for skill achievements.
	/// </summary>
	const int MAX_SKILL = 8;
	/// <summary>
	/// Each of cannon, armor and sails can be upgraded from level 0 up to this.
	/// </summary>
	const int MAX_UPGRADE = 4;
	const int SKILL_POINTS_PER_LEVEL = 2;

	/// <summary>
	/// Set when the component is enabled. It is cleared on disable only if it still points here.
	/// </summary>
	private static Controller _sharedController;

	public Ship ship;
	public Port port;
	public Hold hold;
	public Quest quest;
	public int difficult;
	public int level;
	public int points;
	public int skillPoints;

	/// <summary>
	/// Starting money. Write it through moneys so listeners hear of every change.
	/// </summary>
	private int _moneys = 5000;
	/// <summary>
	/// One rank per Skills value, indexed by (int)skill.
	/// </summary>
	private int[] skills = new int[Enum.GetValues(typeof(Skills)).Length];
	private ControllerState state;
	/// <summary>
	/// States that have already been enabled once, so their Start has already run.
	/// </summary>
	private List<ControllerState> entered = new List<ControllerState>();

	public static Controller sharedController {
		get {
			return _sharedController;
		}
	}

	/// <summary>
	/// Does nothing while no Controller is enabled.
	/// </summary>
	public static void Run(Action<Controller> action) {
		if (_sharedController) {
			action(_sharedController);
		}
	}

	public int moneys {
		get {
			return _moneys;
		}
		set {
			_moneys = value;
			Messenger<Controller>.Invoke("ControllerMoneysChanged", this);
		}
	}

	// Level n is reached at 100*n^2 points: 100, 400, 900, ...
	static int levelPoints(int level) {
		return 100 * level * level;
	}

	public float pointsProgress {
		get {
			int from = levelPoints(level);
			// Fraction of the way from the current level to the next. At level 1 with 250 points:
			// from = 100, next = 400, giving 150 / 300 = 0.5.
			return Mathf.Clamp01((float)(points - from) / (levelPoints(level + 1) - from));
		}
	}

	protected void Awake() {
		// Only SetState turns a state on, so all of them start disabled.
		hold = GetComponent<Hold>();
		foreach (ControllerState s in GetComponents<ControllerState>()) {
			s.enabled = false;
		}
	}

	protected void OnEnable() {
		_sharedController = this;
	}

	protected void OnDisable() {
		if (_sharedController == this) {
			_sharedController = null;
		}
	}

	protected void Start() {
		useGUILayout = false;
		// Runs before loading so the hold capacity fits the scene's ship. After Coder2.Load
		// replaces the children, it runs again to pick up the loaded ship.
		findShip();
		string data = Game.GetSlotData(Game.sharedGame.slot);
		if (!string.IsNullOrEmpty(data)) {
			Coder2.Load(gameObject, data);
			findShip();
			SetState("Sail");
		} else if (GetComponent<ControllerSelectDifficult>()) {
			SetState("SelectDifficult");
		} else {
			difficult = Game.sharedGame.difficult;
			BeginNewGame();
		}
	}

	void findShip() {
		foreach (Ship s in GetComponentsInChildren<Ship>()) {
			if (s.transform.parent == transform) {
				ship = s;
			}
		}
		if (ship) {
			ship.controller = this;
			hold.capacity = ship.cargoCapacity;
		}
	}

	public void BeginNewGame() {
		print("Begin new game, difficult " + difficult);
		Save();
		SetState("Sail");
	}

	/// <summary>
	/// Exactly one state is enabled afterwards, or none if no component has the matching type name.
	/// For example, "Port" selects ControllerPort. The message "Controller" + name is sent either
	/// way.
	/// </summary>
	public void SetState(string name) {
		if (state) {
			state.enabled = false;
		}
		state = null;
		foreach (ControllerState s in GetComponents<ControllerState>()) {
			if (s.GetType().Name == "Controller" + name) {
				state = s;
			}
		}
		if (state) {
			state.controller = this;
			state.enabled = true;
			// Start runs once per component; a state entered again starts afresh.
			if (entered.Contains(state)) {
				callState("Start", null);
			} else {
				entered.Add(state);
			}
		}
		Messenger<Controller>.Invoke("Controller" + name, this);
	}

	/// <summary>
	/// Calls a public or private instance method of the active state by name. If the state lacks
	/// the method, nothing happens. A null arg calls the method with no parameters.
	/// </summary>
	void callState(string method, object arg) {
		if (!state) {
			return;
		}
		MethodInfo m = state.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null) {
			m.Invoke(state, arg == null ? null : new object[] { arg });
		}
	}

	public int GetSkill(Skills skill) {
		return skills[(int)skill];
	}

	public void IncSkill(Skills skill) {
		// Does nothing without a free point or at MAX_SKILL. Raising a skill to rank 4 reports 100
		// * 4 / 8 = 50 percent.
		if (skillPoints > 0 && skills[(int)skill] < MAX_SKILL) {
			skillPoints--;
			skills[(int)skill]++;
			Game.ReportAchivements(skill, 100f * skills[(int)skill] / MAX_SKILL);
		}
	}

	public void ClearSkills() {
		// Sets all ranks to 0 and discards unspent points too, without refunding them.
		skills = new int[skills.Length];
		skillPoints = 0;
	}

	public void IncPoints(int n) {
		points += n;
		// One large gain can pass several levels. From level 0 with 0 points, adding 450 passes
		// 100 and 400 but stops before 900, so the player reaches level 2 with 4 more skill
		// points.
		while (points >= levelPoints(level + 1)) {
			level++;
			skillPoints += SKILL_POINTS_PER_LEVEL;
			// level is 0-based, so it is shown as level + 1. Save uses the same convention.
			Messenger<string>.Invoke("Hint", string.Format("Level {0}! Skill points: {1}", level + 1, skillPoints));
		}
		Game.ReportScores(points);
	}

	public int GetShipPrice(Ship source) {
		return source.price;
	}

	/// <summary>
	/// The new ship appears where the old one stood, becomes a child of this object, and keeps the
	/// old group. Ships that followed the old ship now follow the new one. The old ship is then
	/// detached and destroyed. The price is subtracted here without a balance check.
	/// </summary>
	public void NewShip(Ship source) {
		int price = GetShipPrice(source);
		Ship old = ship;
		Transform place = old ? old.transform : transform;
		ship = (Ship)Instantiate(source, place.position, place.rotation);
		ship.transform.parent = transform;
		ship.controller = this;
		if (old) {
			ship.group = old.group;
			foreach (Ship s in FindObjectsOfType(typeof(Ship))) {
				if (s.leader == old) {
					s.leader = ship;
				}
			}
			old.controller = null;
			old.transform.parent = null;
			Destroy(old.gameObject);
		}
		hold.capacity = ship.cargoCapacity;
		moneys -= price;
		Game.ReportShip(ship);
	}

	// Upgrades double in price each level: price/16, /8, /4, /2 (as ControllerUpgrade).
	public int GetUpgradePrice(int level) {
		// For a ship costing 30000: level 0 costs 1875, level 1 costs 3750, and level 3 costs
		// 15000.
		return ship.price * (1 << level) / 16;
	}

	/// <summary>
	/// Raises the ship's level field passed by reference. It returns false, charging nothing, when
	/// the field is already at MAX_UPGRADE or the player can't afford it.
	/// </summary>
	bool upgrade(ref int value) {
		int price = GetUpgradePrice(value);
		if (value >= MAX_UPGRADE || moneys < price) {
			return false;
		}
		moneys -= price;
		value++;
		return true;
	}

	public void UpgradeCannon() {
		upgrade(ref ship.levelCannon);
	}

	public void UpgradeArmor() {
		upgrade(ref ship.levelArmor);
	}

	public void UpgradeSails() {
		upgrade(ref ship.levelSail);
	}

	// As ControllerShipyard: 0.3 of the ship's price per life lost, 8% less per Repair point.
	public int GetRepairPrice() {
		// A 30000 ship with 150 of 300 life lost and Repair 0 costs 0.3 * 0.5 * 30000 = 4500. With
		// Repair 1 it costs 4140.
		float a = 0.3f * Mathf.Pow(0.92f, GetSkill(Skills.Repair));
		return Mathf.RoundToInt(a * ship.damage / ship.life * ship.price);
	}

	public void RepairShip() {
		// Pays as much of the price as the player has. The amount repaired scales with the money
		// paid, so with too little money the repair is only partial.
		int money = Mathf.Min(moneys, GetRepairPrice());
		moneys -= money;
		ship.Repair(money * 4 * ship.life / ship.price);
	}

	public void OnTrade() {
		Messenger<Hold>.Invoke("HoldChanged", hold);
	}

	Quest[] activeQuests() {
		// Searches every descendant, not only direct children.
		return Array.FindAll(GetComponentsInChildren<Quest>(), q => q.state == Quest.State.Active);
	}

	public void ShipPortEnter(Port port) {
		// A ship bought in port appears inside its trigger; that is no new entry.
		if (port == this.port) {
			return;
		}
		this.port = port;
		ship.Stop();
		ship.group = 0;
		SetState("Port");
		// Quests see the port entry after the Port state is already on.
		foreach (Quest q in activeQuests()) {
			q.PortEntered();
		}
	}

	public void QuestCompleted(Quest quest) {
		showQuest(quest);
	}

	public void QuestFailed(Quest quest) {
		showQuest(quest);
	}

	void showQuest(Quest quest) {
		this.quest = quest;
		// A crushed player sees the Fail screen, not the quests it took down with it.
		if (ship) {
			SetState("Quest");
		}
	}

	public void DestroyQuest(Quest quest) {
		// The quest's points are counted before the quest leaves the hierarchy, and the save that
		// follows no longer contains it.
		IncPoints(quest.points);
		remove(quest.gameObject);
		Save();
	}

	/// <summary>
	/// Swaps the quest for a new copy loaded from Resources by its ResourceRef path. The copy keeps
	/// the same name, parent, position and rotation, so the quest begins again from its start.
	/// </summary>
	public void ResetQuest(Quest quest) {
		Transform t = quest.transform;
		string path = quest.GetComponent<ResourceRef>().path;
		GameObject fresh = (GameObject)Instantiate(Resources.Load(path, typeof(GameObject)), t.position, t.rotation);
		fresh.name = quest.gameObject.name;
		fresh.transform.parent = t.parent;
		remove(quest.gameObject);
	}

	// Out of the hierarchy (Save no longer writes it) and inactive (its triggers stop) until Destroy ends the frame.
	void remove(GameObject go) {
		go.transform.parent = null;
		go.SetActiveRecursively(false);
		Destroy(go);
	}

	/// <summary>
	/// Ignores every target except the player's own ship. Any active quest can clear restart to
	/// prevent the Fail state.
	/// </summary>
	public void TargetCrushed(Target target) {
		if (!ship || target != ship) {
			return;
		}
		ship = null;
		bool restart = true;
		foreach (Quest q in activeQuests()) {
			q.ShipCrushed(ref restart);
		}
		if (restart) {
			SetState("Fail");
		}
	}

	public void TargetDisposing(Target target) {
		if (target == ship) {
			ship = null;
		}
	}

	/// <summary>
	/// Forwards the event to a ShipFired method on the active state, if it has one.
	/// </summary>
	public void ShipFired(Vector3 point) {
		callState("ShipFired", point);
	}

	public void ShipHited() {
		callState("ShipHited", null);
	}

	public void Save() {
		Coder2 coder = Coder2.Save(gameObject);
		Coder2.SaveChildren(gameObject, coder);
		int slot = Game.sharedGame.slot;
		// The slot title shown in the slot list looks like "Level 3  $ 12,500".
		Game.SetSlotData(slot, MiniJSON.JsonEncode(coder.Hash));
		Game.SetSlotTitle(slot, string.Format("Level {0}  $ {1:#,##0}", level + 1, moneys));
	}

	/// <summary>
	/// The keys here must match the ones OnDecode reads.
	/// </summary>
	public void OnEncode(Coder2 coder) {
		coder.Encode("moneys", moneys);
		coder.Encode("level", level);
		coder.Encode("points", points);
		coder.Encode("skillPoints", skillPoints);
		coder.Encode("difficult", difficult);
		coder.EncodeArray("skills", skills);
	}

	public void OnDecode(Coder2 coder) {
		// Goes through the moneys property, so loading also sends the money-changed message.
		moneys = coder.DecodeInt("moneys");
		level = coder.DecodeInt("level");
		points = coder.DecodeInt("points");
		skillPoints = coder.DecodeInt("skillPoints");
		difficult = coder.DecodeInt("difficult");
		int[] saved = coder.DecodeArray("skills", new int[0]);
		// Copies only as many ranks as both arrays share, so saves with fewer or more skills still
		// load. Any skills beyond the saved ones keep their current ranks.
		Array.Copy(saved, skills, Mathf.Min(saved.Length, skills.Length));
		// The saved ship and quests replace the scene's own.
		foreach (ResourceRef r in GetComponentsInChildren<ResourceRef>()) {
			if (r.transform.parent == transform) {
				remove(r.gameObject);
			}
		}
		// Clears ship so the findShip call after loading picks the loaded ship.
		ship = null;
	}
}
