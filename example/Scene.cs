// The engine's part for the example and the tests: builds the scene that the editor would hold,
// turns typed commands into the touches and clicks they stand for, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the objects that command and screen reach directly; build fills them and wires each button
/// to the game method it stands for.
/// </summary>
public class Scene
{
	public UIMgr ui;
	public UIGameMain gameMain;
	public UITitlePanel title;
	public UIFateGear fateGear;
	public GameObject storeObj, sellObj;
	public Transform alertLayer;

	/// <summary>
	/// Program prints this when command returns false; it lists every case of the switch in
	/// command, with N a 1-based slot and S seconds.
	/// </summary>
	public const string commands = "title: start normal|trade|survive|combo100, gear, achievements, leaderboard, moregames, lang English|Chinese, sound\n" +
		"play: draw, eat, drink, calm, treat, next, store, trade N, sell, sell N, preview on|off, genius N, close\n" +
		"fate gear: gear ssr|earnMoney|food|water|medic|daily, lvup, free, iap; IAP dialog: buy item1..item6, hide\n" +
		"anywhere: ok, wait S, pause, resume, quit";

	/// <summary>
	/// Every node gets a RectTransform, as UI objects have in the editor; active false makes it
	/// start hidden, as panels and popups are until the game shows them.
	/// </summary>
	static GameObject node (string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject (name, typeof (RectTransform));
		go.transform.SetParent (parent);
		go.SetActive (active);
		return go;
	}

	static T add<T> (string name, Transform parent, bool active = true) where T : Component
	{
		return node (name, parent, active).AddComponent<T> ();
	}

	/// <summary>
	/// The click is wrapped in a lambda so any Action, including a method group, can be passed;
	/// buttons built with no click get no listener here.
	/// </summary>
	static Button button (string name, Transform parent, Action click = null)
	{
		Button b = add<Button> (name, parent);
		if (click != null) {
			b.onClick.AddListener (() => click ());
		}
		return b;
	}

	public static Scene build ()
	{
		Scene s = new Scene ();
		// The managers sit at the scene root and are added before the UI root is activated, so
		// they exist when UIMgr.Start asks for SoundMgr.instance.
		Camera cam = add<Camera> ("Main Camera", null);
		cam.gameObject.AddComponent<CameraEdge> ();
		add<SoundMgr> ("SoundMgr", null);
		add<ADMgr> ("ADMgr", null);
		add<TotalTime> ("TotalTime", null);
		add<AndroidIapppay> ("AndroidIapppay", null);
		add<AutoChangeCultureInfo> ("AutoChangeCultureInfo", null);
		// The lang command finds these two by name with GameObject.Find, so their names must stay
		// English and Chinese.
		add<SetLanguage> ("English", null)._Language = "English";
		add<SetLanguage> ("Chinese", null)._Language = "Chinese";

		// Prefabs: the alert and the IAP dialog.
		GameObject alert = Host.prefab (new GameObject ("alert", typeof (RectTransform)));
		// The ok command clicks content/ok of the newest alert under alertLayer, so this path must
		// stay as it is.
		GameObject content = node ("content", alert.transform);
		button ("ok", content.transform);
		add<Text> ("info", content.transform);
		// command looks the open dialog up with GameObject.Find ("IAPDialog"), and buy, hide and
		// close act on what it finds.
		GameObject iap = Host.prefab (node ("IAPDialog", null), "IAPDialog");
		IAPDialog dialog = iap.AddComponent<IAPDialog> ();
		// Six items, matching the commands buy item1 to buy item6.
		dialog.itemList = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			dialog.itemList [i] = node ("item" + (i + 1), iap.transform);
			add<Text> ("Text", dialog.itemList [i].transform);
			add<Text> ("txt", node ("price", dialog.itemList [i].transform).transform);
		}
		dialog.waitObj = node ("waitObj", iap.transform, false);
		add<Text> ("Text", dialog.waitObj.transform);
		dialog.fsTxt = add<Text> ("fsTxt", iap.transform);

		// The root stays inactive until the end of build: in Unity, Awake and Start wait until
		// their object is active, so UIMgr loads the save and shows titlePanel only after every
		// panel exists and its gameMain and titlePanel fields are set.
		Transform root = node ("UI", null, false).transform;
		s.ui = root.gameObject.AddComponent<UIMgr> ();
		s.title = add<UITitlePanel> ("titlePanel", root, false);
		button ("soundBtn", s.title.transform, s.title.toggleSound);
		GameObject gm = node ("gameMain", root, false);
		s.gameMain = gm.AddComponent<UIGameMain> ();
		s.gameMain.animator = gm.AddComponent<Animator> ();
		UIGameMain g = s.gameMain;
		Transform t = gm.transform;
		g.hpBar = add<Slider> ("hpBar", t);
		g.waterBar = add<Slider> ("waterBar", t);
		g.mindBar = add<Slider> ("mindBar", t);
		g.daysTxt = add<Text> ("daysTxt", t);
		g.moneyTxt = add<Text> ("moneyTxt", t);
		g.healtTxt = add<Text> ("healtTxt", t);
		g.mindStateTxt = add<Text> ("mindStateTxt", t);
		g.invObj = node ("invObj", t).transform;
		// Twelve texts, t0 to t11, one for each card id of PlayerData.
		for (int i = 0; i < 12; i++) {
			add<Text> ("t" + i, g.invObj);
		}
		g.comicMovie = add<Animator> ("comicMovie", t);
		g.actDraw = button ("actDraw", t, g.drawCard).gameObject;
		g.actEat = button ("actEat", t, g.eatFood).gameObject;
		g.actDrink = button ("actDrink", t, g.drinkWater).gameObject;
		g.actMedic = button ("actMedic", t, g.treatment).gameObject;
		g.actCalm = button ("actCalm", t, g.calmDown).gameObject;
		// The trade button opens the buy store through showObj; the sell store has no button here
		// and is opened by the sell command.
		g.actTrade = button ("actTrade", t, () => g.showObj (s.storeObj)).gameObject;
		g.actNextDay = button ("actNextDay", t, g.nextDay).gameObject;
		g.bussinessBtn = node ("bussinessBtn", t);
		g.bussinessBtn.AddComponent<Toggle> ().onValueChanged.AddListener (g.onToggleValueChanged);
		g.geniusTxtAry = new Text[3];
		for (int i = 0; i < 3; i++) {
			g.geniusTxtAry [i] = add<Text> ("genius" + i, t);
		}
		g.modeTip = add<Text> ("modeTip", t);
		g.gameTip = node ("gameTip", t);
		g.newRecordPt = add<ParticleSystem> ("newRecordPt", t, false);
		// Scene and UIGameMain hold the same store object; close chooses between it and sellObj by
		// which one is active.
		s.storeObj = g.storeObj = node ("storeObj", t, false);
		g.cardObjs = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			g.cardObjs [i] = node ("deal" + i, g.storeObj.transform);
			add<Text> ("Text (1)", add<Text> ("card1", g.cardObjs [i].transform).transform);
			button ("buyBtn2 (1)", g.cardObjs [i].transform);
		}
		s.sellObj = node ("sellObj", t, false);
		g.cardSellObjs = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			g.cardSellObjs [i] = node ("sell" + i, s.sellObj.transform);
			Transform card = add<Text> ("card1", g.cardSellObjs [i].transform).transform;
			add<Text> ("Text (1)", card);
			add<Text> ("tomorrow", card, false);
			add<Text> ("count", card);
			button ("buyBtn2 (1)", g.cardSellObjs [i].transform);
		}
		g.tipsObj = node ("tipsObj", t, false);
		node ("bgC", g.tipsObj.transform);
		node ("bgfood", g.tipsObj.transform);
		g.tipsTxt = add<Text> ("tipsTxt", g.tipsObj.transform);
		g.tipsSSRObj = node ("tipsSSRObj", t, false);
		add<Text> ("num", node ("fatesand", node ("SSRTip", g.tipsSSRObj.transform).transform).transform);
		g.alertPrb = alert;

		// These two panels have no I_UIPanel component, so UIMgr.showPanel just turns them on and
		// off; ok on either goes back to the title.
		button ("ok", node ("gameOverPanel", root, false).transform, () => s.ui.showPanel ("titlePanel"));
		button ("ok", node ("WinPanel", root, false).transform, () => s.ui.showPanel ("titlePanel"));

		GameObject fg = node ("fateGearPanel", root, false);
		UIFateGear f = s.fateGear = fg.AddComponent<UIFateGear> ();
		f.moneyTxt = add<Text> ("moneyTxt", fg.transform);
		f.desTxt = add<Text> ("desTxt", fg.transform);
		f.LvTxt = add<Text> ("LvTxt", fg.transform);
		f.needMoneyTxt = add<Text> ("needMoneyTxt", fg.transform);
		f.lvUpBtn = button ("lvUpBtn", fg.transform, f.handleLvUp);
		f.pt = add<ParticleSystem> ("pt", fg.transform);
		f.IAPBtn = button ("IAPBtn", fg.transform, f.buyIAP).gameObject;
		f.freeBtn = button ("freeBtn", fg.transform, f.freeFateSand).gameObject;
		f.freeBtn.SetActive (false);
		string[] gears = { "ssr", "earnMoney", "food", "water", "medic", "daily" };
		// The toggles are named after the gears, and the gear command picks one by that name.
		f.gearAry = gears.Select (n => add<Toggle> (n, fg.transform)).ToArray ();
		f.gearAry [0].isOn = true;
		foreach (Toggle gear in f.gearAry) {
			// Each listener passes its own toggle, so onToggleSelected learns which gear changed.
			Toggle tg = gear;
			tg.onValueChanged.AddListener (v => f.onToggleSelected (tg));
		}
		// selectToggle starts on ssr, the toggle turned on above.
		f.selectToggle = f.gearAry [0];

		// alertLayer is the last child of the root, above the panels; screen skips it among the
		// panels and prints it after them.
		s.alertLayer = g.alertLayer = node ("alertLayer", root).transform;
		s.ui.gameMain = g;
		s.ui.titlePanel = s.title;
		root.gameObject.SetActive (true);
		return s;
	}

	/// <summary>
	/// Like a touch, the click does nothing on a hidden or non-interactable button, and the command
	/// still counts as known.
	/// </summary>
	static void click (Transform button)
	{
		Button b = button.GetComponent<Button> ();
		if (b.gameObject.activeInHierarchy && b.interactable) {
			b.onClick.Invoke ();
		}
	}

	/// <summary>
	/// The typed slot is 1-based: trade 2 gives index 1. With no argument it gives -1, so indexing
	/// with it throws and Program logs the exception; a word that is not a number makes int.Parse
	/// throw.
	/// </summary>
	static int number (string[] w)
	{
		return w.Length > 1 ? int.Parse (w [1]) - 1 : -1;
	}

	// One typed command: the touch or click it stands for. False for an unknown command.
	public bool command (string line)
	{
		// Extra spaces give no empty words, and an empty line leaves w empty, which reaches the
		// default case and returns false.
		string[] w = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w [1] : null;
		// Null when no active object named IAPDialog is in the scene.
		GameObject dialog = GameObject.Find ("IAPDialog");
		switch (w.Length == 0 ? "" : w [0]) {
		case "start":
			// The mode name must match an eGameMode member exactly, for example combo100; any
			// other word throws.
			title.startGame ((int)Enum.Parse<UIGameMain.eGameMode> (arg));
			break;
		case "gear":
			if (arg == null) {
				fateGear.gameObject.SetActive (true);
			} else {
				// The toggles form a group: the one picked is on, the others off.
				foreach (Toggle tg in fateGear.gearAry) {
					tg.isOn = tg.name == arg;
				}
			}
			break;
		case "achievements":
			AchievementMgr.instance.showAchievementsUI ();
			break;
		case "leaderboard":
			AchievementMgr.instance.showLeaderboardUI ();
			break;
		case "moregames":
			ADMgr.instance.showMoreGames ();
			break;
		case "lang":
			GameObject.Find (arg).GetComponent<SetLanguage> ().ApplyLanguage ();
			break;
		case "sound":
			click (title.transform.FindChild ("soundBtn"));
			break;
		case "draw":
			click (gameMain.actDraw.transform);
			break;
		case "eat":
			click (gameMain.actEat.transform);
			break;
		case "drink":
			click (gameMain.actDrink.transform);
			break;
		case "calm":
			click (gameMain.actCalm.transform);
			break;
		case "treat":
			click (gameMain.actMedic.transform);
			break;
		case "next":
			click (gameMain.actNextDay.transform);
			break;
		case "store":
			click (gameMain.actTrade.transform);
			break;
		case "trade":
			click (gameMain.cardObjs [number (w)].transform.FindChild ("buyBtn2 (1)"));
			break;
		case "sell":
			if (arg == null) {
				gameMain.showSellStore (sellObj);
			} else {
				click (gameMain.cardSellObjs [number (w)].transform.FindChild ("buyBtn2 (1)"));
			}
			break;
		case "preview":
			if (gameMain.bussinessBtn.activeInHierarchy) {
				gameMain.bussinessBtn.GetComponent<Toggle> ().isOn = arg == "on";
			}
			break;
		case "genius":
			gameMain.showGeniusDes (gameMain.geniusTxtAry [number (w)]);
			break;
		case "close":
			if (dialog != null) {
				dialog.GetComponent<IAPDialog> ().hide ();
			} else if (fateGear.gameObject.activeSelf) {
				fateGear.close ();
			} else {
				// close shuts the topmost thing: the IAP dialog first, then the fate gear panel,
				// else the store, taking sellObj whenever storeObj is hidden.
				gameMain.closeObj (storeObj.activeSelf ? storeObj : sellObj);
			}
			break;
		case "lvup":
			click (fateGear.lvUpBtn.transform);
			break;
		case "free":
			click (fateGear.freeBtn.transform);
			break;
		case "iap":
			click (fateGear.IAPBtn.transform);
			break;
		case "buy":
			dialog.GetComponent<IAPDialog> ().buyItem (arg);
			break;
		case "hide":
			dialog.GetComponent<IAPDialog> ().hide ();
			break;
		case "ok":
			// With no alert open, ok goes to the game-over panel when it is shown, else to the win
			// panel.
			Transform panel = ui.transform.FindChild ("gameOverPanel").gameObject.activeSelf ? ui.transform.FindChild ("gameOverPanel") : ui.transform.FindChild ("WinPanel");
			// The newest alert is the last child of alertLayer, so alerts are dismissed from the
			// top down.
			click (alertLayer.childCount > 0 ? alertLayer.GetChild (alertLayer.childCount - 1).FindChild ("content/ok") : panel.FindChild ("ok"));
			break;
		case "wait":
			Host.run (float.Parse (arg));
			break;
		case "pause":
			Host.pause (true);
			break;
		case "resume":
			Host.pause (false);
			break;
		case "quit":
			Host.quit ();
			break;
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Walks the subtree depth first in child order; a node whose own active flag is off is skipped
	/// with all its children, and empty texts are left out. Newlines become " / " so each text
	/// stays on one output line.
	/// </summary>
	static void texts (Transform t, List<string> lines)
	{
		if (!t.gameObject.activeSelf) {
			return;
		}
		Text txt = t.GetComponent<Text> ();
		if (txt != null && txt.text != "") {
			lines.Add (t.name + ": " + txt.text.Replace ("\n", " / "));
		}
		for (int i = 0; i < t.childCount; i++) {
			texts (t.GetChild (i), lines);
		}
	}

	// What the screen shows: the panel, its texts and those of the open popups and alerts, the
	// bars and the action buttons that can be pressed.
	public string screen ()
	{
		// One header line per active panel, then its texts; open alerts come last, whatever panel
		// is shown.
		List<string> lines = new List<string> ();
		for (int i = 0; i < ui.transform.childCount; i++) {
			Transform p = ui.transform.GetChild (i);
			if (p.gameObject.activeSelf && p != alertLayer) {
				lines.Add ("[" + p.name + "]");
				texts (p, lines);
			}
		}
		texts (alertLayer, lines);
		// Reads the mute state from SoundMgr itself, not from GData.
		if (SoundMgr.instance.isMute ()) {
			lines.Add ("sound off");
		}
		if (gameMain.gameObject.activeSelf) {
			lines.Add ("bars: hp " + gameMain.hpBar.value + ", water " + gameMain.waterBar.value + ", mind " + gameMain.mindBar.value);
			GameObject[] acts = { gameMain.actDraw, gameMain.actEat, gameMain.actDrink, gameMain.actMedic, gameMain.actCalm, gameMain.actTrade, gameMain.actNextDay };
			// Only buttons that can be pressed are listed, by object name.
			lines.Add ("buttons: " + string.Join (" ", acts.Where (a => a.GetComponent<Button> ().interactable).Select (a => a.name)));
		}
		return string.Join ("\n", lines);
	}
}
