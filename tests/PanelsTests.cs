/*
 * Plays the panels front-end through the host as a player would: Host.Do takes a text command such
 * as click, key, hold, release, touch or wait and returns the resulting screen as text, which the
 * tests search. HostPlay.Start gives each test a fresh engine, prefs file and Messenger tables.
 * The helpers build on one another: menu opens the main menu, newGame starts slot 1 at Normal, and
 * afterOpening also plays out the opening fight. Game state is read and set directly through
 * Controller.sharedController, and every test ends by checking that the engine logged no errors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Panels;

using Assert = Xunit.Assert;

// The panels front-end played through the host, one job a test.
public class PanelsTests
{
	static Host menu()
	{
		return HostPlay.Start("panels");
	}

	/// <summary>
	/// A property, so it always reads the controller of the current scene, which changes on load or
	/// restart.
	/// </summary>
	static Controller c { get { return Controller.sharedController; } }

	// A new game on slot 1 up to the opening fight's offer.
	static Host newGame()
	{
		Host h = menu();
		h.Do("click Play");
		h.Do("click Slot1");
		h.Do("click Normal");
		return h;
	}

	// A new game past the opening fight, its end accepted: the player has the sloop and $5,000.
	static Host afterOpening()
	{
		// Crushing the player's own ship ends the first battle; the second OK accepts its closing
		// panel.
		Host h = newGame();
		h.Do("wait 5");
		h.Do("click OK");
		c.ship.Crush();
		h.Do("wait 4");
		h.Do("click OK");
		return h;
	}

	/// <summary>
	/// Moves the ship by setting its transform instead of steering it, then returns the screen
	/// after three seconds at the new spot.
	/// </summary>
	static string sailTo(Host h, float x, float z, float heading)
	{
		c.ship.transform.position = new Vector3(x, 0, z);
		c.ship.transform.rotation = Quaternion.Euler(0, heading, 0);
		return h.Do("wait 3");
	}

	static T quest<T>() where T : Quest
	{
		// The first quest of that type under the controller; First throws if there is none.
		return c.GetComponentsInChildren<T>().First();
	}

	[Fact]
	public void EmptySlotAndDifficultyStartANewGame()
	{
		Host h = menu();
		Assert.Contains("panel button #1 Play", h.Screen);
		Assert.Contains("link https://", h.Do("click Rate"));
		Assert.Contains("Slot1/Title: Empty", h.Do("click Play"));
		// Slot1 on screen is slot index 0, as the Game.sharedGame.slot check shows.
		string s = h.Do("click Slot1");
		Assert.Contains("panel button #2 Normal", s);
		s = h.Do("click Hard");
		Assert.Contains("scene Sail", s);
		Assert.Contains("text Set sail!", s);
		Assert.Equal(2, c.difficult);
		Assert.Equal(0, Game.sharedGame.slot);
		Assert.StartsWith("Level 1", Game.GetSlotTitle(0));
		Assert.Contains("ship Frigate", s);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void OpeningFightEndsWithANewShip()
	{
		Host h = newGame();
		string s = h.Do("wait 5");
		Assert.Contains("panel label Title: The first battle", s);
		s = h.Do("click OK");
		Assert.Equal(Quest.State.Active, quest<FirstBattleQuest>().state);
		s = h.Do("wait 5");
		Assert.Contains("hostile", s);
		Assert.DoesNotContain("Set sail!", s);
		Assert.Contains("marker over Sloop(Clone) enemy life 100%", s);
		// Damages every Sloop the Cursor tracks by 10, so the marker's life drops from 100% to two
		// digits.
		foreach (Target t in ((Cursor)UnityEngine.Object.FindObjectOfType(typeof(Cursor))).targets.Where(t => t.name == "Sloop(Clone)").ToArray()) t.Damage(10, null);
		Assert.Matches(@"marker over Sloop\(Clone\) enemy life [1-9][0-9]%", h.Do("wait 0.1"));
		c.ship.Crush();
		s = h.Do("wait 4");
		Assert.Contains("The battle is over", s);
		s = h.Do("click OK");
		Assert.Contains("ship Sloop", s);
		Assert.Equal(5000, c.moneys);
		Assert.Equal(1, c.level);
		Assert.Empty(c.GetComponentsInChildren<FirstBattleQuest>());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SailSteersAndMoves()
	{
		Host h = afterOpening();
		Vector3 p = c.ship.transform.position;
		// Holding RightArrow for three seconds must both turn the ship and move it more than one
		// unit.
		h.Do("hold RightArrow");
		h.Do("wait 3");
		h.Do("release RightArrow");
		Assert.NotEqual(0, Mathf.RoundToInt(c.ship.transform.eulerAngles.y));
		Assert.True((c.ship.transform.position - p).magnitude > 1);
		Assert.Contains("hud bar LifeBar 100%", h.Screen);
		// With the wheel on, five touches just above the wheel's screen position must turn the
		// ship by more than one degree.
		Game.UseWheel = true;
		h.Do("key Tab");
		h.Do("click Sail");
		h.Do("wait 2");
		float y = c.ship.transform.eulerAngles.y;
		Vector3 w = UICamera.currentCamera.WorldToScreenPoint(GameObject.Find("Wheel").transform.position + Vector3.up);
		for (int i = 0; i < 5; i++) h.Do(FormattableString.Invariant($"touch {w.x} {w.y}"));
		Assert.True(Mathf.Abs(c.ship.transform.eulerAngles.y - y) > 1);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void HoldOverviewLooksAhead()
	{
		Host h = newGame();
		h.Do("wait 5");
		h.Do("click OK");
		// While Overview is held the camera looks nearly level; after release it tips back down.
		h.Do("hold Overview");
		h.Do("wait 2");
		Assert.True(Camera.main.transform.forward.y > -0.3f);
		h.Do("release Overview");
		h.Do("wait 3");
		Assert.True(Camera.main.transform.forward.y < -0.5f);
		h.Do("click Fire");
		// Right after a shot the fire progress is below half.
		Assert.True(c.ship.FireProgress() < 0.5f);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void FiresEachKindOfShot()
	{
		Host h = afterOpening();
		Sfx.Enabled = true;
		// Two of each special shot; Space fires the plain kernel, and each special shot takes one
		// from the hold.
		c.hold.SetCount(Good.Knippel, 2);
		c.hold.SetCount(Good.Carcass, 2);
		c.hold.SetCount(Good.Bomb, 2);
		Assert.Contains("sfx audioCannon", h.Do("key Space"));
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(Kernel)));
		h.Do("wait 8");
		h.Do("key Keypad1");
		Assert.Equal(1, c.hold.GetCount(Good.Knippel));
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(Knippel)));
		h.Do("wait 8");
		h.Do("click Carcass");
		Assert.Equal(1, c.hold.GetCount(Good.Carcass));
		h.Do("wait 8");
		string s = h.Do("key Keypad3");
		Assert.Equal(1, c.hold.GetCount(Good.Bomb));
		Assert.Contains("Bomb/Count: 1", s);
		h.Do("wait 3");
		// The ship keeps more than half its life after the bomb.
		Assert.True(c.ship.GetLifeProgress() > 0.5f);
		Sfx.Enabled = false;
		h.Do("wait 8");
		// With effects off, a shot prints no sfx line.
		Assert.DoesNotContain("sfx", h.Do("key Space"));
		Sfx.Enabled = true;
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void MapJournalSkillsAndHold()
	{
		Host h = afterOpening();
		string s = h.Do("key Tab");
		Assert.Contains("panel button", s);
		Assert.Contains("Journal", s);
		// The map pauses the game at timeScale 0 until Sail sets it back to 1.
		Assert.Equal(0, Time.timeScale);
		c.quest = quest<SailQuest>();
		Assert.Contains("A letter for Eastport", h.Do("click Journal"));
		h.Do("click Back");
		s = h.Do("click Skills");
		// Reaching level 1 in the opening has given two skill points.
		Assert.Contains("panel label Points: Skills: 2", s);
		s = h.Do("click Agility/Up");
		Assert.Equal(1, c.GetSkill(Skills.Agility));
		h.Do("click Back");
		c.hold.SetCount(Good.Rum, 20);
		s = h.Do("click Hold");
		Assert.Contains("Rum/Count: 20", s);
		// Throw drops 10 of the 20 Rum.
		h.Do("click Rum/Throw");
		Assert.Equal(10, c.hold.GetCount(Good.Rum));
		h.Do("click Back");
		s = h.Do("click Sail");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void PortTradeRepairUpgradeAndBuy()
	{
		Host h = afterOpening();
		h.Do("wait 10");
		// Stopping at (0, 285) brings the letter offer, and OK then opens Northport's panel.
		Assert.Contains("A letter for Eastport", sailTo(h, 0, 285, 0));
		Assert.Contains("panel label Title: Northport", h.Do("click OK"));
		h.Do("click Market");
		h.Do("click Sugar/Buy");
		string s = h.Do("click Trade");
		Assert.Equal(10, c.hold.GetCount(Good.Sugar));
		Assert.True(c.moneys < 5000);
		c.ship.damage = 50;
		h.Do("click Shipyard");
		h.Do("click Repair");
		s = h.Do("click Yes");
		Assert.Contains("Your ship repaired!", s);
		Assert.True(c.ship.damage < 50);
		h.Do("click Close");
		h.Do("click Upgrade");
		h.Do("click Cannon");
		Assert.Equal(1, c.ship.levelCannon);
		h.Do("click Back");
		c.moneys = 100000;
		// The shipyard lists the Boat first; Next then Buy takes the Sloop for 10000.
		s = h.Do("click BuyShip");
		Assert.Contains("panel label Title: Boat", s);
		h.Do("click Next");
		h.Do("click Buy");
		s = h.Do("click Yes");
		Assert.Contains("ship Sloop", s);
		Assert.Contains("panel button #1 BuyShip", s);
		Assert.Equal(90000, c.moneys);
		h.Do("click Back");
		// Setting sail leaves the port at heading 180.
		Assert.Contains("heading 180", h.Do("click SetSail"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SeaSnakeComesAndBites()
	{
		Host h = afterOpening();
		Vector3 p = ((Snake)UnityEngine.Object.FindObjectOfType(typeof(Snake))).transform.position;
		// The ship is put 30 units along x from the snake and left there for 20 seconds.
		sailTo(h, p.x + 30, p.z, 0);
		h.Do("wait 20");
		Assert.True(c.ship.damage > 0);
		// The shark swims on and bobs up and down while it does.
		Transform shark = ((Shark)UnityEngine.Object.FindObjectOfType(typeof(Shark))).transform;
		Assert.NotEqual(0f, shark.position.y);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TakeFinishAndFailQuests()
	{
		Host h = afterOpening();
		// The reef quest is offered at (120, 95) and completed at (-200, 315) for 80 points.
		string s = sailTo(h, 120, 95, 0);
		Assert.Contains("The western reef", s);
		h.Do("click OK");
		Assert.Equal(Quest.State.Active, quest<SailToQuest>().state);
		s = sailTo(h, -200, 315, 0);
		Assert.Contains("The reef is charted.", s);
		int points = c.points;
		h.Do("click OK");
		Assert.Equal(points + 80, c.points);

		sailTo(h, -200, 345, 0);
		Assert.Contains("Escort the merchant", h.Do("wait 3"));
		h.Do("click OK");
		EscortQuest escort = quest<EscortQuest>();
		Assert.Equal(Quest.State.Active, escort.state);
		// Sinking the escorted brig fails the quest; after OK and one more second it is back in
		// state None.
		escort.GetComponentsInChildren<Ship>().First().Crush();
		s = h.Do("wait 1");
		Assert.Contains("The merchant brig was sunk", s);
		h.Do("click OK");
		h.Do("wait 1");
		Assert.Equal(Quest.State.None, quest<EscortQuest>().state);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void DeathAndRestart()
	{
		Host h = afterOpening();
		// Losing the ship after the opening offers Restart, which reloads Sail with the Sloop.
		c.ship.Crush();
		string s = h.Do("wait 1");
		Assert.Contains("panel button #1 Restart", s);
		s = h.Do("click Restart");
		Assert.Contains("scene Sail", s);
		Assert.Contains("ship Sloop", h.Do("wait 1"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SaveAndLoadASlot()
	{
		Host h = afterOpening();
		// Saved at level 1 with 12345, the slot reads Level 2; loading restores the money, and
		// Erase empties the slot again.
		c.moneys = 12345;
		c.Save();
		h.Do("key Tab");
		h.Do("click Exit");
		string s = h.Do("click Yes");
		Assert.Contains("scene MainMenu", s);
		s = h.Do("click Play");
		Assert.Contains("Slot1/Title: Level 2", s);
		s = h.Do("click Slot1");
		Assert.Contains("scene Sail", s);
		Assert.Equal(12345, c.moneys);
		Assert.Contains("ship Sloop", s);
		h.Do("key Tab");
		h.Do("click Exit");
		h.Do("click Yes");
		h.Do("click Play");
		h.Do("click Slot1/Erase");
		Assert.Contains("Slot1/Title: Empty", h.Do("click Yes"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void OptionsChange()
	{
		Host h = menu();
		// Both switches start on, so each click turns one off and the later clicks turn it back
		// on; Wheel turns Game.UseWheel on.
		Music.Enabled = Sfx.Enabled = true;
		string s = h.Do("click Options");
		Assert.Contains("Music on", s);
		s = h.Do("click Music");
		Assert.Contains("Music off", s);
		Assert.False(Music.Enabled);
		h.Do("click Effects");
		Assert.False(Sfx.Enabled);
		h.Do("click Wheel");
		Assert.True(Game.UseWheel);
		h.Do("click Music");
		h.Do("click Effects");
		Assert.True(Music.Enabled && Sfx.Enabled);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void PurchaseFails()
	{
		Host h = menu();
		// The coin purchase fails here, and Back returns to the main menu.
		h.Do("click Coins");
		string s = h.Do("click Buy100K");
		Assert.Contains("State: Your purchase failed", s);
		h.Do("click Back");
		Assert.Contains("panel button #1 Play", h.Screen);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void RemoveAdsAsksTheStore()
	{
		// The first purchase fails, so a new game still shows the ad banner; the second succeeds
		// once the store approves Game.iosID, Restore then reports success even with
		// AndroidInApp.isSuccess false, and a loaded game shows no banner.
		Host h = menu();
		h.Do("click Options");
		h.Do("click RemoveAds");
		Assert.Contains("State: Your purchase failed", h.Do("click Yes"));
		h.Do("wait 5");
		h.Do("click Back");
		h.Do("click Back");
		h.Do("click Play");
		h.Do("click Slot1");
		Assert.Contains("ad banner", h.Do("click Normal"));
		h.Do("key Tab");
		h.Do("click Exit");
		h.Do("click Yes");
		h.Do("click Options");
		h.Do("click RemoveAds");
		h.Do("click Yes");
		GoogleIABManager.SucceedPurchaseForTest(Game.iosID);
		Assert.Contains("State: Thank you for your purchase!", h.Do("wait 5"));
		h.Do("click Back");
		AndroidInApp.isSuccess = false;
		Assert.Contains("State: Thank you for your purchase!", h.Do("click Restore"));
		h.Do("click Back");
		h.Do("click Back");
		h.Do("click Play");
		Assert.DoesNotContain("ad banner", h.Do("click Slot1"));
		Assert.Contains("scene Sail", h.Screen);
		Assert.Equal(0, Engine.errors);
	}
}
