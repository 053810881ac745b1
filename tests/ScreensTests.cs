/*
 * Plays the screens through a HostPlay host with text commands such as click, wait, hold, key,
 * touch and tilt. Each Do returns the resulting screen text, which the tests search. The helpers
 * build on one another: menu, then newGame, then afterOpening, then inPort, so a test starts at
 * the point it needs. Tests reach into game state through the shared Controller c, and many end by
 * asserting that Engine.errors is zero.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Screens;

using Assert = Xunit.Assert;

// The screens front-end (MainMenu, the Controller states, SailGui) played through the host, one job a test.
public class ScreensTests
{
	static Host menu()
	{
		return HostPlay.Start("screens");
	}

	/// <summary>
	/// Read anew on each use rather than cached, so it follows whichever controller is current
	/// after a restart.
	/// </summary>
	static Controller c { get { return Controller.sharedController; } }

	static T find<T>() where T : UnityEngine.Object
	{
		// Yields null when no object of the type exists.
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// A new game on slot 1 at normal difficulty, sailing.
	static Host newGame()
	{
		Host h = menu();
		h.Do("click Play");
		h.Do("click #1");
		h.Do("click Normal");
		return h;
	}

	// Past the opening fight: the player has the sloop and $5,000.
	static Host afterOpening()
	{
		Host h = newGame();
		// Waits for the opening dialog to appear and accepts it. Sinking the player's ship then
		// ends the fight, and the second Yes goes on with the sloop.
		h.Do("wait 5");
		h.Do("click textureYes");
		c.ship.Crush();
		h.Do("wait 4");
		h.Do("click textureYes");
		return h;
	}

	// Puts the ship at a point; with dock, it may enter a port at once.
	static string sailTo(Host h, Vector3 p, bool dock)
	{
		// Zeroes the private portAccepted field through reflection. Without dock, the ship arrives
		// with the field unchanged.
		if (dock) c.ship.GetType().GetField("portAccepted", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c.ship, 0f);
		c.ship.transform.position = p;
		// The screen after three seconds is returned, so callers can look for the dialog shown on
		// arrival.
		return h.Do("wait 3");
	}

	static Vector3 pier(string port)
	{
		// A point 15 units toward negative z from the titled port. First throws if no port has
		// that title.
		return UnityEngine.Object.FindObjectsOfType(typeof(Port)).Cast<Port>().First(p => p.title == port).transform.position - new Vector3(0, 0, 15);
	}

	static T quest<T>() where T : Quest
	{
		// Throws if the controller has no child quest of that type.
		return c.GetComponentsInChildren<T>().First();
	}

	static Host inPort()
	{
		Host h = afterOpening();
		string s = sailTo(h, pier("Northport"), true);
		// Docking may offer a quest first; accepting it goes back to the port.
		if (!s.Contains("label Northport")) s = h.Do("click textureYes");
		Assert.Contains("label Northport", s);
		return h;
	}

	[Fact]
	public void PlayShowsTheSlotsAndBack()
	{
		Host h = menu();
		Assert.Contains("button #1 Play", h.Screen);
		string s = h.Do("click Play");
		// The slot list puts Back on button #5, after the slot buttons.
		Assert.Contains("button #5 Back", s);
		Assert.Contains("button #1 Play", h.Do("click Back"));
		// Escape held for a few frames goes back one screen, and the menu does not quit on it.
		h.Do("click Play");
		h.Do("hold Escape");
		// The short wait lets the held key last for several frames before the screen is read.
		Assert.Contains("button #1 Play", h.Do("wait 0.3"));
		Assert.False(Engine.quitRequested);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void PickASlotAndChooseTheDifficulty()
	{
		Host h = menu();
		h.Do("click Play");
		// Picking slot 2 loads the Sail scene and asks for the difficulty there, so the slot
		// number is already set.
		string s = h.Do("click #2");
		Assert.Contains("scene Sail", s);
		Assert.Contains("button #3 Hard", s);
		Assert.Equal(2, Game.sharedGame.slot);
		s = h.Do("click Hard");
		// Hard maps to difficult 2. Once chosen, the question is gone and the HUD is shown.
		Assert.Equal(2, c.difficult);
		Assert.DoesNotContain("Hard", s);
		Assert.Contains("hud bar lifeBar", s);
		// The slot gets a title as soon as the game starts.
		Assert.StartsWith("Level 1", Game.GetSlotTitle(2));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void DeleteASlot()
	{
		Host h = menu();
		// Slot 1 is filled by hand before the menu lists the slots, so the list shows it as a
		// saved game.
		Game.SetSlotTitle(1, "Level 1  $ 5,000");
		Game.SetSlotData(1, "{}");
		Assert.Contains("button #1 Level 1", h.Do("click Play"));
		Assert.Contains("Do you really want to delete a saved game?", h.Do("click #2"));
		// Answering No keeps the save, which the second attempt then deletes with Yes.
		h.Do("click textureNo");
		h.Do("click #2");
		string s = h.Do("click textureYes");
		Assert.DoesNotContain("Level 1", s);
		Assert.True(string.IsNullOrEmpty(Game.GetSlotData(1)));
	}

	[Fact]
	public void OptionsSwitchMusicEffectsAndControl()
	{
		Host h = menu();
		// With the wheel off, the control button reads Tilt; clicking it switches to Wheel.
		Game.UseWheel = false;
		string s = h.Do("click Options");
		Assert.Contains("button #3 Tilt", s);
		// Button #1 toggles Music and button #2 toggles Effects. The tap sound plays while effects
		// are still on.
		Assert.Contains("sfx audioTap", h.Do("click #1"));
		Assert.False(Game.Music);
		h.Do("click #2");
		Assert.False(Game.Effects);
		s = h.Do("click Tilt");
		// Effects are off by now, so this click plays no sound.
		Assert.DoesNotContain("sfx", s);
		Assert.True(Game.UseWheel);
		Assert.Contains("button #1 OFF", s);
		Assert.Contains("button #3 Wheel", s);
		// Both are switched back on, which also shows that each button toggles both ways.
		h.Do("click #1");
		h.Do("click #2");
		Assert.True(Game.Music && Game.Effects);
		Assert.Contains("button #1 Play", h.Do("click textureExit"));
		h.Do("click Options");
		h.Do("hold Escape");
		Assert.Contains("button #1 Play", h.Do("wait 0.3"));
		Assert.False(Engine.quitRequested);
	}

	[Fact]
	public void SailWithTheArrowKeys()
	{
		Host h = afterOpening();
		// The wait lets the ship settle before the starting position is taken.
		h.Do("wait 2");
		Vector3 p = c.ship.transform.position;
		h.Do("hold RightArrow");
		h.Do("wait 2");
		h.Do("release RightArrow");
		// A yaw between 10 and 180 degrees means the ship turned to the right; it must also have
		// moved more than one unit.
		Assert.InRange(c.ship.transform.eulerAngles.y, 10, 180);
		Assert.True((c.ship.transform.position - p).magnitude > 1);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TiltSteersOnAPhone()
	{
		string was = Environment.GetEnvironmentVariable("PLAYER_PLATFORM");
		// Makes the host run as a phone. The old value is restored in finally, so later tests keep
		// their platform.
		Environment.SetEnvironmentVariable("PLAYER_PLATFORM", "Android");
		try
		{
			Host h = afterOpening();
			h.Do("tilt 0 -0.5 0");
			h.Do("wait 2");
			Assert.InRange(c.ship.transform.eulerAngles.y, 10, 180);
			Assert.Equal(0, Engine.errors);
		}
		finally { Environment.SetEnvironmentVariable("PLAYER_PLATFORM", was); }
	}

	[Fact]
	public void FireWithSpaceAndTheKeypad()
	{
		Host h = afterOpening();
		// Two of each shot are stocked, so each special shot leaves a count of exactly one.
		c.hold.SetCount(Good.Knippel, 2);
		c.hold.SetCount(Good.Carcass, 2);
		c.hold.SetCount(Good.Bomb, 2);
		h.Do("key Space");
		// A fire progress under one half means the reload has just started.
		Assert.True(c.ship.FireProgress() < 0.5f);
		// Each eight-second wait lets the reload finish before the next key.
		h.Do("wait 8");
		h.Do("key Keypad1");
		Assert.Equal(1, c.hold.GetCount(Good.Knippel));
		Assert.NotNull(find<Knippel>());
		Assert.Contains("hud text knippelCount: 1", h.Screen);
		h.Do("wait 8");
		h.Do("key Keypad2");
		Assert.Equal(1, c.hold.GetCount(Good.Carcass));
		h.Do("wait 8");
		h.Do("key Keypad3");
		Assert.Equal(1, c.hold.GetCount(Good.Bomb));
		Assert.Contains("hud text bombCount: 1", h.Do("wait 1"));
	}

	[Fact]
	public void TouchTheHudFireWheelAndCompass()
	{
		Host h = menu();
		// Set before Play so the HUD is built with the wheel.
		Game.UseWheel = true;
		h.Do("click Play");
		h.Do("click #1");
		h.Do("click Normal");
		h.Do("wait 5");
		string s = h.Do("click textureYes");
		Assert.Contains("marker over Brig(Clone) ally life 100%", s);
		// A target behind the camera and to its right gets its arrow on the right of the screen.
		Cursor cursor = find<Cursor>();
		Target sloop = cursor.targets.First(t => t.name == "Sloop(Clone)");
		Transform cam = Camera.main.transform;
		sloop.transform.position = cam.position - cam.forward * 150 + cam.right * 60;
		Assert.Contains("marker toward Sloop(Clone) enemy", h.Do("wait 0.1"));
		// The private markers array is read through reflection. It is indexed like cursor.targets,
		// so the sloop's arrow has the sloop's index.
		var arrows = (Transform[])typeof(Cursor).GetField("markers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cursor);
		// A viewport x above one half is the right half of the screen.
		Assert.True(UICamera.currentCamera.WorldToViewportPoint(arrows[cursor.targets.IndexOf(sloop)].position).x > 0.5f);
		Assert.Contains("sfx audioCannon", h.Do("touch fire"));
		Assert.True(c.ship.FireProgress() < 0.5f);
		SailGui hud = find<SailGui>();
		Quaternion r = hud.wheel.rotation;
		// A point right of and ahead of the wheel's centre, turned into screen coordinates.
		// Touching it must turn the wheel.
		Vector3 p = hud.guiCamera.WorldToScreenPoint(hud.wheelObj.position + new Vector3(0.6f, 0, 0.4f));
		// Formatted with the invariant culture, so the coordinates use a dot as the decimal
		// separator whatever the machine's culture.
		h.Do(FormattableString.Invariant($"touch {p.x} {p.y}"));
		Assert.NotEqual(r, hud.wheel.rotation);
		Assert.Contains("button #1 mapIcon", h.Do("touch compass"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TabOpensMapJournalHoldAndSkills()
	{
		Host h = afterOpening();
		c.hold.SetCount(Good.Rum, 20);
		// Tab opens the pause screens with the skill points shown and time almost stopped.
		Assert.Contains("label Points: " + c.skillPoints, h.Do("key Tab"));
		Assert.True(Time.timeScale < 0.01f);
		Assert.Contains("image shipIcon", h.Do("click mapIcon"));
		Assert.Contains("A letter for Eastport", h.Do("click journalTexture"));
		string s = h.Do("click holdTexture");
		Assert.Contains("label Hold: 20/" + c.ship.cargoCapacity, s);
		h.Do("click textureDown");
		// One click of textureDown takes 20 rum down to 10.
		Assert.Equal(10, c.hold.GetCount(Good.Rum));
		Assert.Contains("label Agility", h.Do("click skillsTexture"));
		h.Do("click #1");
		Assert.Equal(1, c.GetSkill(Skills.Agility));
		h.Do("click textureSetSail");
		// Setting sail restores normal time.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void EnterAPortAndTrade()
	{
		Host h = inPort();
		h.Do("click textureMarket");
		h.Do("click #1");
		string s = h.Do("click textureYes");
		// Buying the first market good brings 10 sugar. It costs between $10 and $1,000 of the
		// $5,000.
		Assert.Equal(10, c.hold.GetCount(Good.Sugar));
		Assert.InRange(c.moneys, 4000, 4990);
		Assert.Contains("label $ " + c.moneys, s);
		// Escape held in the market goes back to the port and no further.
		h.Do("click textureMarket");
		h.Do("hold Escape");
		Assert.Contains("label Northport", h.Do("wait 0.3"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ShipyardRepairs()
	{
		Host h = inPort();
		// Half damage gives a repair price of $1000, so the money falls from 5000 to 4000.
		c.ship.damage = 50;
		h.Do("click textureShipyard");
		Assert.Contains("Do you want to repair the ship for $ 1000?", h.Do("click textureRepair"));
		Assert.Contains("Your ship repaired!", h.Do("click textureYes"));
		Assert.Equal(4000, c.moneys);
		Assert.True(c.ship.damage < 50);
		// The second Yes returns to the shipyard menu.
		Assert.Contains("button #1 textureUpgrade", h.Do("click textureYes"));
	}

	[Fact]
	public void UpgradeTheCannons()
	{
		Host h = inPort();
		h.Do("click textureShipyard");
		h.Do("click textureUpgrade");
		h.Do("click textureCannon");
		Assert.Equal(1, c.ship.levelCannon);
		// The first cannon level costs $625.
		Assert.Equal(5000 - 625, c.moneys);
		Assert.Contains("button #1 textureUpgrade", h.Do("click textureExit"));
	}

	[Fact]
	public void BuyAShip()
	{
		Host h = inPort();
		// Enough money that only the Brig's restriction, not the price, stops the purchase.
		c.moneys = 100000;
		h.Do("click textureShipyard");
		Assert.Contains("label Boat", h.Do("click textureBuy"));
		Assert.Contains("label Sloop", h.Do("click textureNext"));
		Assert.Contains("label Brig", h.Do("click textureNext"));
		h.Do("click textureBuy");
		// The Brig is refused by message. Prev then goes back to the Sloop, which is bought.
		Assert.Contains("You can not control this ship, yet...", h.Screen);
		h.Do("click textureYes");
		h.Do("click texturePrev");
		h.Do("click textureBuy");
		string s = h.Do("click textureYes");
		// Buying the Sloop leaves the money $10,000 lower.
		Assert.Equal(90000, c.moneys);
		Assert.Contains("ship Sloop", s);
		Assert.Contains("button #1 textureUpgrade", s);
	}

	[Fact]
	public void PiratesFireshipSinksADamagedShip()
	{
		Host h = afterOpening();
		BattleQuest q = c.GetComponentsInChildren<BattleQuest>().First(b => b.name == "Pirates");
		// Sails to the quest's port without docking and accepts the quest, then goes to where the
		// fight is.
		sailTo(h, q.GetComponentInChildren<QuestPort>().transform.position, false);
		h.Do("click textureYes");
		sailTo(h, q.transform.position, false);
		foreach (Ship e in q.GetComponentsInChildren<Ship>()) e.Crush();
		// 60 damage leaves the ship weak enough for the blast to sink it.
		c.ship.damage = 60;
		// The second wave brings the fireship; its brig is sunk at once, so only the blast can sink the ship.
		for (int i = 0; i < 10 && c.ship; i++)
		{
			h.Do("wait 2");
			// Every ship except the one carrying Kamikaze is sunk each round. The loop ends after
			// ten rounds or once the destroyed player ship compares as false.
			foreach (Ship e in q.GetComponentsInChildren<Ship>()) if (!e.GetComponent<Kamikaze>()) e.Crush();
		}
		Assert.Contains("label You died...", h.Do("wait 2"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void HelpShowsItsImagesAndTexts()
	{
		Host h = inPort();
		string s = h.Do("click textureInfo");
		// Help shows its images and texts, and Exit returns to the port.
		Assert.Contains("image images3", s);
		Assert.Contains("label Steer with the arrow keys", s);
		Assert.Contains("label Northport", h.Do("click textureExit"));
	}

	[Fact]
	public void TakeAndFinishAQuest()
	{
		Host h = afterOpening();
		// The reef quest is the SailToQuest placed directly under the controller, not under
		// another quest.
		SailToQuest reef = c.GetComponentsInChildren<SailToQuest>().First(q => q.transform.parent == c.transform);
		// Arriving at the quest's port shows its description; Yes makes the quest active.
		Assert.Contains(reef.description, sailTo(h, reef.GetComponentInChildren<QuestPort>().transform.position, false));
		h.Do("click textureYes");
		Assert.Equal(Quest.State.Active, reef.state);
		int points = c.points;
		Assert.Contains(reef.completeMessage, sailTo(h, reef.transform.position, false));
		h.Do("click textureYes");
		Assert.Equal(points + reef.points, c.points);
		// A finished quest gives its points and its object is destroyed, so it compares as false.
		Assert.False(reef);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void DieAndComeBack()
	{
		Host h = afterOpening();
		h.Do("wait 1");
		c.ship.Crush();
		// Two seconds after sinking, the death screen is shown. Yes reloads the Sail scene with
		// the player on a sloop at full life.
		string s = h.Do("wait 2");
		Assert.Contains("label You died...", s);
		s = h.Do("click textureYes");
		Assert.Contains("scene Sail", s);
		Assert.Contains("ship Sloop", h.Do("wait 1"));
		Assert.Contains("hud bar lifeBar 100%", h.Screen);
		Assert.Equal(0, Engine.errors);
	}
}
