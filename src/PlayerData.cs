/*
 * Models one run: the stats, the counts of twelve card kinds, the draw weights, three genius
 * traits and the market. The constructor starts a run from the mode and the fate gear levels; the
 * actions change the stats and report success or why not, and checkDie ends the run when hp
 * reaches 0. save and load keep the run in SaveData under one key, and a loaded run is built
 * through the constructor and then overwritten with the saved values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run being played. Cards: 0 wood, 1 stone, 2 iron, 3 gold, 4 gem (goods that trades are paid
/// in), 5 the SSR card, 6 food, 7 water, 8 cold medicine, 9 stomach medicine, 10 fever medicine,
/// 11 tranquilizer.
/// </summary>
public class PlayerData
{
	public enum eDisease
	{
		no,
		cold,
		diarrhea,
		fever
	}

	public enum eMindState
	{
		normal,
		anxious,
		crazy
	}

	/// <summary>
	/// Set by UITitlePanel.startGame to the run being played.
	/// </summary>
	public static PlayerData instance;

	public UIGameMain.eGameMode mode;
	public int hp = 100;
	public int water = 100;
	public int mind = 100;
	public int money = 100;
	public int days = 1;
	public eDisease disease = eDisease.no;
	public bool isDie;
	public Inventory inv = new Inventory ();
	public Genius genius = new Genius ();
	public TradeSys tradeSys;
	/// <summary>
	/// The base weights add up to 100, so before fate gear each weight is the card's chance in
	/// percent; the SSR card is the rarest at 2.
	/// </summary>
	public int[] weights = { 14, 14, 12, 8, 6, 2, 14, 14, 4, 4, 4, 4 };
	public string[] chanceAry = new string[12];
	public MsgDispatcher dispatcher = new MsgDispatcher ();

	/// <summary>
	/// Example: a food gear at level 2 adds foodAry [2] = 4, so food is drawn with weight 18.
	/// </summary>
	public PlayerData (UIGameMain.eGameMode mode)
	{
		this.mode = mode;
		FateGearData f = FateGearData.fateData;
		weights [5] += f.ssr;
		weights [6] += f.food;
		weights [7] += f.water;
		for (int i = 8; i <= 11; i++) {
			weights [i] += f.medic;
		}
		if (mode == UIGameMain.eGameMode.combo100) {
			money = 1000;
		} else if (mode == UIGameMain.eGameMode.trade) {
			for (int i = 0; i <= 4; i++) {
				inv.add (i, 5);
			}
		}
		tradeSys = new TradeSys (genius);
		getChance ();
	}

	public eMindState mindState {
		// mind 60 to 100 is normal, 30 to 59 anxious, below 30 crazy.
		get { return mind >= 60 ? eMindState.normal : mind >= 30 ? eMindState.anxious : eMindState.crazy; }
	}

	// A card id, -1 when money is short, -2 when the draw kills.
	public int drawCard ()
	{
		if (money < 10) {
			return -1;
		}
		money -= 10;
		// In combo100 a draw costs only money; other modes also take 5 water and 2 mind, and the
		// draw can kill.
		if (mode != UIGameMain.eGameMode.combo100) {
			water -= 5;
			mind = Mathf.Max (0, mind - 2);
			if (checkDie ()) {
				return -2;
			}
		}
		// Each card becomes "id_weight", for example "5_2" for the SSR card with no gear.
		string[] elements = new string[12];
		for (int i = 0; i < 12; i++) {
			elements [i] = i + "_" + weights [i];
		}
		int id = Tools.randomWeight (elements);
		inv.add (id, 1);
		if (id == 5) {
			// The SSR card also gives fate sand: earnMoney / 10, so 1.0 at level 0 and 2.0 at
			// level 5.
			GData.addMoney (FateGearData.fateData.earnMoney / 10f);
		}
		return id;
	}

	// Water below 0 comes off hp; at 0 hp the player dies.
	bool checkDie ()
	{
		// Example: hp 15 and water -10 become hp 5 and water 0, and the player lives.
		if (water < 0) {
			hp += water;
			water = 0;
		}
		if (hp > 0) {
			return false;
		}
		hp = 0;
		isDie = true;
		// A death is counted in GData and saved at once.
		GData.deadCount++;
		GData.save ();
		return true;
	}

	public bool eatFood ()
	{
		return use (6, ref hp, 20);
	}

	public bool drinkWater ()
	{
		return use (7, ref water, 30);
	}

	public bool calmDown ()
	{
		return use (11, ref mind, 30);
	}

	// One card for a stat, up to 100.
	bool use (int card, ref int stat, int add)
	{
		if (!inv.consume (card, 1)) {
			return false;
		}
		// Example: hp 90 after food is 100, not 110.
		stat = Mathf.Min (100, stat + add);
		return true;
	}

	// 0 when healthy, -(medicine id) when that medicine is missing, 1 when cured.
	public int treatment ()
	{
		if (disease == eDisease.no) {
			return 0;
		}
		// Disease and medicine ids line up: cold 1 needs card 8, diarrhea 2 card 9, fever 3 card
		// 10.
		int medic = 7 + (int)disease;
		if (!inv.consume (medic, 1)) {
			return -medic;
		}
		disease = eDisease.no;
		return 1;
	}

	public bool tradeCard (int payCard, int getCard, int payNum)
	{
		if (!inv.consume (payCard, payNum)) {
			return false;
		}
		inv.add (getCard, 1);
		return true;
	}

	public void increaseCardWeight (int card, int delta)
	{
		weights [card] += delta;
	}

	public void getChance ()
	{
		int total = 0;
		foreach (int w in weights) {
			total += w;
		}
		for (int i = 0; i < 12; i++) {
			// Example: a weight of 14 out of a total of 100 gives "14.0%".
			chanceAry [i] = (weights [i] * 100f / total).ToString ("F1") + "%";
		}
	}

	// False when the day kills the player.
	public bool nextDay ()
	{
		days++;
		GData.maxDays = Mathf.Max (GData.maxDays, days);
		// Sickness doubles the daily hp loss to 20.
		hp -= disease == eDisease.no ? 10 : 20;
		water -= 20;
		mind = Mathf.Max (0, mind - 10);
		if (checkDie ()) {
			return false;
		}
		// Only a healthy player can fall sick, once water is under 30 after the day's loss; the
		// day goes on either way.
		if (disease == eDisease.no && water < 30) {
			// Random.Range with ints leaves out the upper bound, so this is cold, diarrhea or
			// fever.
			disease = (eDisease)UnityEngine.Random.Range (1, 4);
			dispatcher.dispatch (new Message ("PlayerData_Sick", this, disease));
		}
		tradeSys.nextDay ();
		return true;
	}

	public void save ()
	{
		Hashtable h = new Hashtable ();
		h ["mode"] = (int)mode;
		h ["hp"] = hp;
		h ["water"] = water;
		h ["mind"] = mind;
		h ["money"] = money;
		h ["days"] = days;
		h ["disease"] = (int)disease;
		h ["isDie"] = isDie;
		// ArrayList copies the counts, so the saved table is a snapshot of this moment.
		h ["inv"] = new ArrayList (inv.counts);
		h ["weights"] = new ArrayList (weights);
		h ["genius"] = new ArrayList (genius.list);
		SaveData.setHash ("run", h);
		SaveData.save ();
	}

	// The saved run, or null.
	public static PlayerData load ()
	{
		Hashtable h = SaveData.getHash ("run");
		if (h == null) {
			return null;
		}
		// The constructor adds fate gear weights, a new genius set, trade-mode goods and combo100
		// money; all of these are overwritten below by the saved values.
		PlayerData p = new PlayerData ((UIGameMain.eGameMode)Convert.ToInt32 (h ["mode"]));
		p.hp = Convert.ToInt32 (h ["hp"]);
		p.water = Convert.ToInt32 (h ["water"]);
		p.mind = Convert.ToInt32 (h ["mind"]);
		p.money = Convert.ToInt32 (h ["money"]);
		p.days = Convert.ToInt32 (h ["days"]);
		p.disease = (eDisease)Convert.ToInt32 (h ["disease"]);
		p.isDie = (bool)h ["isDie"];
		for (int i = 0; i < 12; i++) {
			p.inv.counts [i] = Convert.ToInt32 ((h ["inv"] as ArrayList) [i]);
			p.weights [i] = Convert.ToInt32 ((h ["weights"] as ArrayList) [i]);
		}
		p.genius.list = new List<string> ((string[])(h ["genius"] as ArrayList).ToArray (typeof (string)));
		// The market is rebuilt with the loaded traits; its deals and prices are drawn anew and
		// are not part of the save.
		p.tradeSys = new TradeSys (p.genius);
		p.getChance ();
		return p;
	}

	public void delData ()
	{
		SaveData.delKey ("run");
		SaveData.save ();
	}
}

public class Inventory
{
	public int[] counts = new int[12];

	public int getCount (int id)
	{
		return counts [id];
	}

	public bool hasCard (int id, int n)
	{
		return counts [id] >= n;
	}

	/// <summary>
	/// On failure nothing is taken.
	/// </summary>
	public bool consume (int id, int n)
	{
		if (!hasCard (id, n)) {
			return false;
		}
		counts [id] -= n;
		return true;
	}

	public void add (int id, int n)
	{
		counts [id] += n;
	}
}

public class Genius
{
	public List<string> list = new List<string> ();

	// Three distinct keys for a new run.
	public Genius ()
	{
		// Three of the four traits, drawn without repeats, so exactly one is left out.
		List<string> pool = new List<string> { "bussinessman", "gambler", "haggler", "naive" };
		while (list.Count < 3) {
			int i = UnityEngine.Random.Range (0, pool.Count);
			list.Add (pool [i]);
			pool.RemoveAt (i);
		}
	}

	public bool isBussinessMan {
		get { return list.Contains ("bussinessman"); }
	}

	public bool isGambler {
		get { return list.Contains ("gambler"); }
	}

	// The factor on trade prices.
	public float tradeCardNum {
		// haggler scales deal counts by 0.8, naive by 1.25, and both together give 1.0.
		get { return (list.Contains ("haggler") ? 0.8f : 1f) * (list.Contains ("naive") ? 1.25f : 1f); }
	}

	public string getGeniusInfoKey (string key)
	{
		return "g_" + key + "_des";
	}
}

/// <summary>
/// The market: three deals a day (the key is the card a deal gives, the value "payCard_count")
/// and the prices of cards 6 to 11, today's and tomorrow's.
/// </summary>
public class TradeSys
{
	public Dictionary<int, string> todayDealCardDc;
	Dictionary<int, int> price;
	/// <summary>
	/// Drawn by the field initializer before the constructor runs, so the first nextDay moves it
	/// into price and draws another tomorrow.
	/// </summary>
	Dictionary<int, int> tomorrowPrice = drawPrice ();
	Genius genius;

	public TradeSys (Genius genius)
	{
		this.genius = genius;
		nextDay ();
	}

	static Dictionary<int, int> drawPrice ()
	{
		Dictionary<int, int> d = new Dictionary<int, int> ();
		for (int i = 6; i <= 11; i++) {
			// The int Range leaves out the top: prices are 5 to 30.
			d [i] = UnityEngine.Random.Range (5, 31);
		}
		return d;
	}

	public void nextDay ()
	{
		price = tomorrowPrice;
		tomorrowPrice = drawPrice ();
		todayDealCardDc = new Dictionary<int, string> ();
		List<int> cards = new List<int> { 6, 7, 8, 9, 10, 11 };
		for (int i = 0; i < 3; i++) {
			// Each pick is removed from the list, so the three deals give three different cards.
			int card = cards [UnityEngine.Random.Range (0, cards.Count)];
			cards.Remove (card);
			// Example: a roll of 3 with haggler gives 2.4, rounded to 2; a roll of 1 gives 0.8,
			// rounded to 1, and the Max keeps every deal at 1 or more.
			int count = Mathf.Max (1, Mathf.RoundToInt (UnityEngine.Random.Range (1, 6) * genius.tradeCardNum));
			// The paying card is one of the goods, 0 to 4.
			todayDealCardDc [card] = UnityEngine.Random.Range (0, 5) + "_" + count;
		}
	}

	/// <summary>
	/// The dictionary itself is returned; nextDay replaces it rather than changing it.
	/// </summary>
	public Dictionary<int, int> getPrice ()
	{
		return price;
	}

	public Dictionary<int, int> getTomorrowPrice ()
	{
		return tomorrowPrice;
	}
}
