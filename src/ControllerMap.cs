/*
 * Drives an in-voyage menu with four pages: map, journal, hold and skills. It switches pages by
 * assigning one of its page methods to gui. Each page ends with drawButtons, which draws the side
 * column that switches pages, asks before quitting and sets sail. While the menu is active, time
 * runs at 0.0001 and oper.render is off; OnDisable restores both. Each page stores its scroll
 * rectangle in scrollRect so that Update can pass it, with scrollPosition, to
 * updateScrollPosition.
 */
using UnityEngine;

public class ControllerMap : GuiControllerState
{
	public Texture backgroundTexture;
	public Texture mapTexture;
	public Texture journalTexture;
	public Texture holdTexture;
	public Texture skillsTexture;
	public Texture skillPlusTexture;
	public Texture backTexture;
	public Texture exitTexture;
	public Texture paperTexture;

	public Texture map;
	public Texture mapIcon;
	public Texture shipIcon;
	public Texture questIcon;
	public Texture textureSetSail;
	public Texture[] textureGoods;
	public Texture textureDown;
	public Texture textureLine;
	public Texture questJournalTexture;
	
	private Transform shipTransform;
	
	private Rect scrollRect;
	private Vector2 scrollPosition;
	private Quest selectedQuest;
	
	protected override void Start ()
	{
		base.Start ();
		this.shipTransform = this.ship.transform;
		this.oper.render = false;
		// A near-zero time scale practically freezes the world behind the menu.
		Time.timeScale = 0.0001f;
		// Unspent skill points make the skills page the first one shown.
		if (controller.skillPoints > 0)
		{
			this.gui = this.skillsGui;
		}
	}
	protected override void OnDisable ()
	{
		this.oper.render = true;
		Time.timeScale = 1;
		base.OnDisable ();
	}
	protected override void Update ()
	{
		base.Update ();
		this.updateScrollPosition (this.scrollRect, ref this.scrollPosition);
	}
	protected void drawButtons ()
	{
		Rect bgRect = GUIHelper.Resize (GuiControllerState.bounds, 1, 0, 283, 640);
		bgRect.x += 100;
		GUI.DrawTexture (bgRect, this.backgroundTexture);
		// The buttons are 128 px squares stacked down the right edge, each one 128 px below the
		// last.
		Rect buttonRect = GUIHelper.Resize (GUIHelper.Inset(GuiControllerState.bounds, 0, 0, 5, 0), 1, 0, 128, 128);
		if (GUI.Button (buttonRect, this.mapIcon)) {
			Game.sharedGame.PlayTap ();
			this.gui = this.normalGui;
		}
		buttonRect.y += 128;
		if (GUI.Button (buttonRect, this.journalTexture)) {
			Game.sharedGame.PlayTap ();
			this.gui = this.journalGui;
		}
		buttonRect.y += 128;
		if (GUI.Button (buttonRect, this.holdTexture)) {
			Game.sharedGame.PlayTap ();
			this.gui = this.holdGui;
		}
		buttonRect.y += 128;
		if (GUI.Button (buttonRect, this.skillsTexture)) {
			Game.sharedGame.PlayTap ();
			this.gui = this.skillsGui;
		}
		buttonRect.y += 128;
		// Escape opens a yes/no question: yes loads scene 0, and no returns to the map page.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Game.sharedGame.PlayTap ();
			YesNoQuestion("Do you really want to quit the game?", delegate(bool result) {
				if (result)
					Application.LoadLevel(0);
				else
					this.gui = this.normalGui;
			});
		}
		// Set sail takes the fifth slot, 512 px below the first button.
		if (GUI.Button (buttonRect, textureSetSail)) {
			Game.sharedGame.PlayTap ();
			this.controller.SetState ("Sail");
		}
	}
	protected override void normalGui (Rect bounds)
	{
		// The map content is a fixed-size texture enlarged by this factor, and the scroll view
		// pans over it wherever it exceeds scrollRect.
		float scale = 1.1671733f;
		Rect mapRect = new Rect (0, 0, 1015 * scale, 658 * scale);
		
		this.scrollRect = GUIHelper.Resize(bounds, 0, 0, bounds.width - 150, 660);
		
		this.scrollPosition = GUI.BeginScrollView (this.scrollRect, this.scrollPosition, mapRect, false, false);
		GUI.DrawTexture (mapRect, this.mapTexture);
		
		//player icon
		Vector2 iconPosition = this.calculateMapPosition (mapRect, this.shipTransform.position);
		// Icons are 48 px and shifted by 24, so they are centered on the computed point.
		GUI.Label (new Rect (iconPosition.x - 24, iconPosition.y - 24, 48, 48), this.shipIcon, "Image");
		
		//quest icons
		Quest[] quests = this.controller.GetComponentsInChildren<Quest> ();
		foreach (Quest elem in quests) {
			iconPosition = this.calculateMapPosition (mapRect, elem.transform.position);
			GUI.Label (new Rect (iconPosition.x - 24, iconPosition.y - 24, 48, 48), this.questIcon, "Image");
		}
		GUI.EndScrollView ();
		
		this.drawButtons ();
	}
	private void drawSkill (Skills skill, string description)
	{
		string value = string.Format ("{0}", controller.GetSkill (skill));
		GUILayout.BeginHorizontal ();
		// A skill can be raised only with a spare point and a current value below 8; otherwise its
		// value is drawn as a plain label.
		if (this.controller.skillPoints > 0 && this.controller.GetSkill (skill) < 8) {
			if (GUILayout.Button (value, "skillButton")) {
				this.PlayTap ();
				this.controller.IncSkill (skill);
			}
		} else {
			GUILayout.Label (value, "skillLabel");
		}
		GUILayout.Space (10);
		GUILayout.Label (skill.ToString (), "skillTitle");
		GUILayout.Space (10);
		GUILayout.Label (description, "skillDescription");
		GUILayout.Space (20);
		GUILayout.EndHorizontal ();
	}
	protected void skillsGui (Rect bounds)
	{
		GUI.DrawTexture (bounds, this.paperTexture);
		this.scrollRect = GUIHelper.Inset(bounds, 60, 30, 150, 80);
		GUILayout.BeginArea (GUIHelper.Inset(bounds, 60, 30, 150, 80));
		GUILayout.Label (string.Format ("Points: {0}", this.controller.skillPoints));
		this.scrollPosition = GUILayout.BeginScrollView (this.scrollPosition);

		this.drawSkill (Skills.Agility, "Increases the agility of the ship.");
		this.drawSkill (Skills.Accuracy, "Improves the accuracy of a hit");
		this.drawSkill (Skills.Sailing, "Increases the speed of the ship");
		this.drawSkill (Skills.CritRate, "Increases the critical strike chance");
		this.drawSkill (Skills.Repair, "Reduces the cost of repairs");
		this.drawSkill (Skills.Luck, "Increases amount of trophies");
		this.drawSkill (Skills.Charisma, "Increases the price of goods for sale");
		this.drawSkill (Skills.Armor, "Improves the protection of ship");

		GUILayout.EndScrollView ();
		GUILayout.EndArea ();

		this.drawButtons ();
	}
	private void drawGood (Good good, Rect rect, int div)
	{
		int type = (int)good;
		float h = rect.height;
		// The down button is 70% of the row height and centered vertically; a 120 px row gives an
		// 84 px button with an 18 px margin.
		float size = rect.height * 0.7f;
		float offset = (h - size) / 2;
		int count = this.hold.GetCount (good);
		Texture texture = this.textureGoods [type];
		
		Rect textureRect = new Rect (rect.x, rect.y, h, h);
		GUI.DrawTexture (textureRect, texture, ScaleMode.ScaleToFit);
		Rect labelRect = new Rect (textureRect.xMax + 10, rect.y, 220, rect.height);
		GUI.Label (labelRect, good.ToString (), "LabelBig");
		
		Rect countRect = new Rect (labelRect.xMax + 10, rect.y, 90, rect.height);
		GUI.Label (countRect, string.Format ("{0}", count), "LabelRight");
		
		// The button only shows while the hold has some of this good, and each press removes div
		// units through hold.Dec.
		if (count > 0 &&
		    GUI.Button (new Rect (rect.xMax - size, rect.y + offset, size, size), this.textureDown)) {
			this.PlayTap ();
			this.hold.Dec (good, div);
		}
	}
	protected void holdGui (Rect bounds)
	{
		GUI.DrawTexture (bounds, this.paperTexture);
		GUI.Label (new Rect (60, 20, 500, 100), string.Format ("Hold: {0}/{1}", this.hold.GetCount (), this.ship.cargoCapacity));
		this.scrollRect = GUIHelper.Inset(bounds, 80, 80, 200, 90);
		
		Rect scrolledArea = this.scrollRect;
		scrolledArea.height = 1400;
		// The content is 1400 px tall and 14 px narrower, leaving room for the vertical scroll
		// bar, which the final true argument always shows.
		scrolledArea.width -= 14;
		scrolledArea.x = 0;
		scrolledArea.y = 0;
		this.scrollPosition = GUI.BeginScrollView (this.scrollRect, this.scrollPosition, scrolledArea, false, true);
		
		Rect itemRect = new Rect (0, 0, scrolledArea.width, 120);
		Rect lineRect = new Rect (0, 130, scrolledArea.width, 2);
		// Good values are made from indexes 0 up to the length of controller.hold.items, so the
		// enum and the array must line up.
		for (int i = 0; i < this.controller.hold.items.Length; i++) {
			Good good = (Good)System.Enum.ToObject (typeof(Good), i);
			this.drawGood (good, itemRect, Hold.GetDivider (good));
			GUI.DrawTexture (lineRect, this.textureLine);
			// Rows advance 144 px, a 120 px row plus a 24 px gap, and the separator stays 130 px
			// below each row's top.
			itemRect.y += 120 + 24;
			lineRect.y += 120 + 24;
		}
		
		GUI.EndScrollView ();
		this.drawButtons ();
	}
	/// <summary>
	/// Maps a world point onto the map rectangle using only x and z. The point is shifted by half
	/// the world size so that the world center lands mid-map, and the vertical axis is flipped
	/// because GUI y grows downward. For example, with a 1000 by 1000 world and a 1000 by 800 map,
	/// world (0, 0) becomes (500, 500), which gives x 500 and y 800 - 400 = 400. Points outside the
	/// world are clamped to the map edges.
	/// </summary>
	private Vector2 calculateMapPosition (Rect mapRect, Vector3 worldPos)
	{
		Vector2 worldSize = new Vector2 (World.bounds.width, World.bounds.height);
		Vector2 pos = new Vector2 (worldPos.x, worldPos.z);
		pos += worldSize / 2;
		Vector2 result = new Vector2 (pos.x * mapRect.width / worldSize.x, 
		                             mapRect.height - pos.y * mapRect.height / worldSize.y);
		if (result.x < mapRect.x)
			result.x = mapRect.x;
		if (result.x > mapRect.xMax)
			result.x = mapRect.xMax;
		
		if (result.y < mapRect.y)
			result.y = mapRect.y;
		if (result.y > mapRect.yMax)
			result.y = mapRect.yMax;
		return result;
	}
	protected void journalGui (Rect bounds)
	{
		GUI.DrawTexture (bounds, this.questJournalTexture);
		this.scrollRect = bounds;
		Rect scrolledArea = GUIHelper.Inset(bounds, 20, 30, 200, 30);
		
		GUILayout.BeginArea (scrolledArea);
		GUILayout.BeginHorizontal ();
		GUILayout.BeginVertical (GUILayout.Width (300));
		Quest[] quests = this.controller.GetComponentsInChildren<Quest> ();
		foreach (Quest elem in quests) {
			// While nothing is selected, the first listed quest becomes the selection.
			if (this.selectedQuest == null)
				this.selectedQuest = elem;
			if (GUILayout.Button (elem.title, "buttonJournal", GUILayout.Width (300))) {
				this.selectedQuest = elem;
			} 
		}
		GUILayout.EndVertical ();
		GUILayout.Space (40);
		// Unity's object test is false for a missing or destroyed quest, so the details column is
		// skipped in that case.
		if (this.selectedQuest) {
			this.scrollPosition = GUILayout.BeginScrollView (this.scrollPosition);
			if (this.selectedQuest.actor) {
				GUILayout.Label (this.selectedQuest.actor, GUILayout.Width (128), GUILayout.Height (128));
			}
			if (this.selectedQuest.description != null) {
				GUILayout.Label (this.selectedQuest.description);
			}
			GUILayout.Label (string.Format ("Task:\n{0}", this.selectedQuest.task));
			GUILayout.EndScrollView ();
		}
		GUILayout.EndHorizontal ();
        GUILayout.EndArea ();

		this.drawButtons ();
	}
}
