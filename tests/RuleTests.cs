/*
 * Checks the game's own classes without the scene: runs and their draw costs, mind states, days
 * and illness, trading deals and prices, gear level-ups, the save file, camera bounds and small
 * helpers, message dispatch and JSON. Fresh.run gives a run whose draws yield a chosen card.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Mode = UIGameMain.eGameMode;

// The rules of the game's own classes that play rests on.
public class RuleTests
{
	public RuleTests ()
	{
		// xUnit builds a new instance for each test, so every test starts from Fresh.start.
		Fresh.start ();
	}

	[Fact]
	public void aNewRunTakesTheGearsAndItsMode ()
	{
		// With SSR level 5 card 5 weighs 7 out of a total of 109, so its chance shows 700/109,
		// about 6.4%; a trade run starts with 5 of card 4.
		FateGearData.fateData.SSRLv = 5;
		FateGearData.fateData.medicLv = 1;
		PlayerData p = new PlayerData (Mode.trade);
		Assert.Equal (new[] { 7, 14, 5 }, new[] { p.weights [5], p.weights [6], p.weights [11] });
		Assert.Equal ((700f / 109).ToString ("F1") + "%", p.chanceAry [5]);
		Assert.Equal (5, p.inv.getCount (4));
		Assert.Equal (0, p.inv.getCount (5));
		Assert.Equal (1000, new PlayerData (Mode.combo100).money);
	}

	[Fact]
	public void drawingPaysInMoneyWaterAndMind ()
	{
		PlayerData p = Fresh.run (Mode.normal, 3);
		// A normal draw takes 10 coins and leaves water and mind at 0 and hp at 98; a combo100
		// draw takes 10 of 1000 coins, spares water and mind, and its SSR adds 1 fate sand.
		p.water = 3;
		p.mind = 1;
		Assert.Equal (3, p.drawCard ());
		Assert.Equal (new[] { 98, 0, 0, 90, 1 }, new[] { p.hp, p.water, p.mind, p.money, p.inv.getCount (3) });
		p = Fresh.run (Mode.combo100, 5);
		Assert.Equal (5, p.drawCard ());
		Assert.Equal (new[] { 100, 100, 990 }, new[] { p.water, p.mind, p.money });
		Assert.Equal (1f, GData.money);
	}

	[Fact]
	public void theMindStateFollowsTheMind ()
	{
		PlayerData p = new PlayerData (Mode.normal);
		// Mind 60 and up is normal, 30 to 59 anxious, below 30 crazy.
		p.mind = 60;
		Assert.Equal (PlayerData.eMindState.normal, p.mindState);
		p.mind = 59;
		Assert.Equal (PlayerData.eMindState.anxious, p.mindState);
		p.mind = 29;
		Assert.Equal (PlayerData.eMindState.crazy, p.mindState);
	}

	[Fact]
	public void aDayCostsMoreWhileIllAndCanKill ()
	{
		PlayerData p = new PlayerData (Mode.normal);
		object sick = null;
		p.dispatcher.addListener ("PlayerData_Sick", m => sick = m.data);
		// A day takes 10 hp, 20 water and 10 mind; the illness it brings doubles the hp loss to
		// 20, so a 30 hp player dies on the third day.
		p.water = 45;
		Assert.True (p.nextDay ());
		Assert.Equal (new[] { 2, 90, 25, 90 }, new[] { p.days, p.hp, p.water, p.mind });
		Assert.NotEqual (PlayerData.eDisease.no, p.disease);
		Assert.Equal (p.disease, sick);
		Assert.True (p.nextDay ());
		Assert.Equal (new[] { 70, 5 }, new[] { p.hp, p.water });
		p.hp = 30;
		Assert.False (p.nextDay ());
		Assert.True (p.isDie);
		Assert.Equal (new[] { 1, 4 }, new[] { GData.deadCount, GData.maxDays });
	}

	[Fact]
	public void dealsAndPricesMoveOnWithTheDay ()
	{
		PlayerData p = new PlayerData (Mode.normal);
		p.genius.list = new List<string> { "naive", "gambler", "bussinessman" };
		// Businessman with gambler gives 1.25 trade cards; swapping gambler for haggler gives 1.
		Assert.Equal (1.25f, p.genius.tradeCardNum);
		p.genius.list [1] = "haggler";
		Assert.Equal (1f, p.genius.tradeCardNum, 5);
		var tomorrow = p.tradeSys.getTomorrowPrice ();
		p.tradeSys.nextDay ();
		Assert.Same (tomorrow, p.tradeSys.getPrice ());
		// Prices cover cards 6 to 11 within 5 to 30; three distinct deals pay 1 to 5 of one card
		// from 0 to 4.
		Assert.Equal (new[] { 6, 7, 8, 9, 10, 11 }, p.tradeSys.getTomorrowPrice ().Keys);
		Assert.All (p.tradeSys.getTomorrowPrice ().Values, v => Assert.InRange (v, 5, 30));
		Assert.Equal (3, p.tradeSys.todayDealCardDc.Keys.Distinct ().Count ());
		foreach (var deal in p.tradeSys.todayDealCardDc) {
			int[] pay = deal.Value.Split ('_').Select (int.Parse).ToArray ();
			Assert.InRange (deal.Key, 6, 11);
			Assert.InRange (pay [0], 0, 4);
			Assert.InRange (pay [1], 1, 5);
		}
	}

	[Fact]
	public void aGearLevelUpNeedsItsPriceAndStopsAtTheTop ()
	{
		FateGearData f = FateGearData.fateData;
		GData.money = 10;
		// The first water level costs all 10 fate sand, and the level is kept at index 3 of the
		// saved "fateGear" list.
		Assert.True (f.lvUpWater ());
		Assert.Equal (new[] { 1, 2, 0 }, new[] { f.waterLv, f.water, (int)GData.money });
		Assert.Equal (1, System.Convert.ToInt32 (SaveData.getList ("fateGear") [3]));
		f.dailyBonusLv = 5;
		GData.money = 1000;
		// Level 5 is the top, so the level-up fails and charges nothing.
		Assert.False (f.lvUpDaily ());
		Assert.Equal (1000, GData.money);
	}

	[Fact]
	public void saveDataComesBackFromTheXoredFileAndClearEmptiesIt ()
	{
		SaveData.setInt ("i", 7);
		SaveData.setStr ("s", "plain");
		SaveData.setList ("l", new ArrayList { 1, "a" });
		SaveData.setHash ("h", new Hashtable { { "k", true } });
		SaveData.save ();
		Assert.DoesNotContain ("plain", File.ReadAllText (Path.Combine (Application.persistentDataPath, "fenmetia.txt")));
		// Resetting isInit forces init to read the file again rather than reuse memory.
		typeof (SaveData).GetField ("isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		SaveData.init ();
		Assert.Equal ("7 plain a True", SaveData.getInt ("i") + " " + SaveData.getStr ("s") + " " + SaveData.getList ("l") [1] + " " + SaveData.getHash ("h") ["k"]);
		SaveData.clear ();
		Assert.False (SaveData.hasKey ("i") || SaveData.hasKey ("s"));
	}

	[Fact]
	public void toolsCameraBoundsAWeightedPickAndAHexColour ()
	{
		Camera cam = new GameObject ("cam").AddComponent<Camera> ();
		cam.transform.position = new Vector3 (0, 2, 0);
		Vector2 min = Tools.BoundsMin (cam), max = Tools.BoundsMax (cam);
		// A camera at y 2 spans x ±2.8125 and y from -3 to 7; the edge gizmo draws a box centred
		// there, 5.625 by 10.
		Assert.Equal (new[] { -2.8125f, -3f, 2.8125f, 7f }, new[] { min.x, min.y, max.x, max.y });
		cam.gameObject.AddComponent<CameraEdge> ();
		Host.drawGizmos ();
		Assert.Equal (new[] { 0f, 2f, 5.625f, 10f }, new[] { Gizmos.cubes [0] [0].x, Gizmos.cubes [0] [0].y, Gizmos.cubes [0] [1].x, Gizmos.cubes [0] [1].y });
		cam.orthographic = false;
		Assert.Equal (0f, Tools.BoundsMax (cam).x);
		// Only "3_5" has a nonzero weight, so 3 is always picked.
		Assert.Equal (3, Tools.randomWeight (new[] { "1_0", "3_5", "2_0" }));
		Color c = Tools.hexToColor (0xFF8000);
		Assert.Equal (new[] { 1f, 128 / 255f, 0f, 1f }, new[] { c.r, c.g, c.b, c.a });
	}

	[Fact]
	public void aMessageReachesItsListenersUntilTheyAreRemoved ()
	{
		MsgDispatcher d = new MsgDispatcher ();
		string got = "";
		MsgDispatcher.Function f = m => got += m.name + m.data;
		d.addListener ("a", f);
		// Adding the same listener twice still delivers once, and after removal nothing arrives.
		d.addListener ("a", f);
		d.dispatch (new Message ("a", this, 5));
		d.dispatch (new Message ("b", this));
		d.removeListener ("a", f);
		d.dispatch (new Message ("a", this, 6));
		Assert.Equal ("a5", got);
	}

	[Fact]
	public void jsonTextBecomesTablesAndLists ()
	{
		Hashtable h = "{\"a\": [1, \"x\", true, null]}".hashtableFromJson ();
		// JSON numbers come back as doubles, and a top-level type that doesn't match the call
		// returns null.
		Assert.Equal (new object[] { 1.0, "x", true, null }, ((ArrayList)h ["a"]).ToArray ());
		Assert.Equal ("{\"a\":[1,\"x\",true,null]}", h.toJson ());
		Assert.Equal ("{\"k\":\"v\"}", new Dictionary<string, string> { { "k", "v" } }.toJson ());
		Assert.Equal (2, "[1, 2]".arrayListFromJson ().Count);
		Assert.Null ("[1]".hashtableFromJson ());
		Assert.Null ("{}".arrayListFromJson ());
	}
}
