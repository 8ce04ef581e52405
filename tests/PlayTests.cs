/*
 * Drives the example's scene through the text commands of the SceneTest base (cmd, restart, only,
 * alert, shown, text) and checks the screen dump, the live run in pd, the saved globals in GData
 * and the platform services afterwards. Values written to GData or pd take effect only for the
 * commands issued after them, so the order of assignments and cmd calls in each test matters.
 * Waits such as "wait 2" or "wait 30" advance time so that delayed panels, cached videos and
 * timers can appear.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using com.ixberix.iapppaywrap;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using Xunit;

// What a player does, through the example's scene and the commands that a player's touch reaches.
public class PlayTests : SceneTest
{
	[Fact]
	public void theStartShowsTheTitleWithTheSavedDataAndTheSound ()
	{
		// The count is saved as 3 and then zeroed in memory, so the 3 read after restart can only
		// have come from the loaded save.
		GData.deadCount = 3;
		GData.save ();
		GData.deadCount = 0;
		restart ();
		Assert.Equal ("[titlePanel]", s.screen ());
		Assert.Same (s.title, s.ui.curPanel);
		Assert.Equal (3, GData.deadCount);
		Assert.True (SoundMgr.instance.bgm.isPlaying);
	}

	/// <summary>
	/// Each row gives a mode, the exact button list that ends the screen dump, and the mode tip; a
	/// null tip stands for normal mode, where the general game tip shows instead.
	/// </summary>
	[Theory]
	[InlineData ("normal", "actDraw actEat actDrink actMedic actCalm actTrade actNextDay", null)]
	[InlineData ("trade", "actTrade actNextDay", "Trade mode")]
	[InlineData ("survive", "actDraw actEat actDrink actMedic actCalm actTrade actNextDay", "Survival mode: stay alive as long as you can")]
	[InlineData ("combo100", "actDraw", "100 Draws mode: draw a hundred cards and count the SSR")]
	public void aRunInEachModeSetsItsButtonsAndTip (string mode, string buttons, string tip)
	{
		cmd ("start " + mode);
		Assert.EndsWith ("\nbuttons: " + buttons, s.screen ());
		Assert.Equal (tip != null, s.gameMain.modeTip.gameObject.activeSelf);
		Assert.Equal (tip == null, s.gameMain.gameTip.activeSelf);
		if (tip != null) {
			Assert.Equal (tip, s.gameMain.modeTip.text);
		}
	}

	[Fact]
	public void aRunSavedOnPauseComesBackFromTheTitle ()
	{
		cmd ("start survive", "draw", "pause");
		s.ui.showPanel ("titlePanel");
		// Clearing the live run makes the next survive start load the paused save: 100 coins minus
		// one 10-coin draw gives 90, while a normal start still shows a fresh 100.
		PlayerData.instance = null;
		cmd ("start survive");
		Assert.Equal ("90", s.gameMain.moneyTxt.text);
		cmd ("start normal");
		Assert.Equal ("100", s.gameMain.moneyTxt.text);
	}

	[Fact]
	public void aDrawnCardReachesTheLabelAndTheTipAndNoMoneyIsSaid ()
	{
		cmd ("start normal");
		// After only (6), the draw yields card 6, shown as Food in slot t6, and it costs 10 coins,
		// so 100 becomes 90.
		only (6);
		cmd ("draw");
		Assert.Equal ("Food x1", text (s.gameMain.invObj, "t6"));
		Assert.StartsWith ("You got: Food", s.gameMain.tipsTxt.text);
		Assert.Equal ("90", s.gameMain.moneyTxt.text);
		// Nine coins is below the 10-coin draw price, so the draw is refused with an alert.
		pd.money = 9;
		cmd ("draw");
		Assert.Equal ("Not enough coins to draw", alert ());
	}

	[Fact]
	public void aDrawThatKillsLeadsToGameOverAfterThreeSeconds ()
	{
		// With hp 1 and water 0 the draw kills; the panel must still be hidden at once and appear
		// only after the delay.
		cmd ("start normal", "pause");
		pd.hp = 1;
		pd.water = 0;
		cmd ("draw");
		Assert.False (shown ("gameOverPanel"));
		cmd ("wait 2");
		Assert.True (shown ("gameOverPanel") && pd.isDie);
		Assert.False (SaveData.hasKey ("run"));
		Assert.Equal (1, GData.deadCount);
		cmd ("ok");
		Assert.Equal ("[titlePanel]", s.screen ());
	}

	[Fact]
	public void theHundredthSsrInNormalModeWinsAndKeepsTheFewestDays ()
	{
		cmd ("start normal");
		// With 99 of card 5 held, one more draw of it makes 100 and wins; the 7 days become the
		// best day count.
		pd.inv.add (5, 99);
		pd.days = 7;
		only (5);
		cmd ("draw", "wait 2");
		Assert.True (shown ("WinPanel"));
		Assert.Equal (7, GData.minDaysBeat);
		Assert.False (GData.newUser);
	}

	[Fact]
	public void theEndOfA100DrawsRunShowsItsResultAndKeepsTheRecord ()
	{
		cmd ("start combo100");
		Assert.Equal ("SSR chance: 2.0%", alert ());
		only (5);
		// Ten coins pay for one draw, so the second draw ends the run with 0 coins left.
		pd.money = 10;
		cmd ("draw", "draw");
		Assert.Equal ("Draws are over, 0 coins left. SSR rate: 1%", alert ());
		Assert.Equal (1, GData.combo100ModeMaxCount);
		Assert.True (s.gameMain.newRecordPt.gameObject.activeSelf);
		IScore[] scores = null;
		// The leaderboard callback fills scores, which is read only after "ok" closes the result.
		Social.LoadScores ("com.quanera.drawcardlife.combo100", x => scores = x);
		cmd ("ok");
		Assert.Equal ("1", scores.Single ().formattedValue);
		Assert.True (shown ("titlePanel"));
	}

	[Fact]
	public void suppliesWithTheCardAndWithout ()
	{
		cmd ("start survive", "eat", "drink", "calm");
		Assert.Equal (new[] { "You have no food", "You have no water", "You have no tranquilizer" }, s.screen ().Split ('\n').Where (l => l.StartsWith ("info: You")).Select (l => l.Substring (6)));
		// Eating, drinking and calming then read 70, 100 and 40 on the bars; a mind of 40 is in
		// the anxious range that RuleTests checks.
		pd.hp = 50;
		pd.water = 90;
		pd.mind = 10;
		pd.inv.add (6, 1);
		pd.inv.add (7, 1);
		pd.inv.add (11, 1);
		cmd ("eat", "drink", "calm");
		Assert.Equal (new[] { 70f, 100f, 40f }, new[] { s.gameMain.hpBar.value, s.gameMain.waterBar.value, s.gameMain.mindBar.value });
		Assert.Equal ("Anxious", s.gameMain.mindStateTxt.text);
		Assert.Equal ("Food x0", text (s.gameMain.invObj, "t6"));
	}

	[Fact]
	public void treatmentWhenHealthyWithoutTheMedicineAndCured ()
	{
		cmd ("start survive", "treat");
		Assert.Equal ("You are not sick", alert ());
		// Once ill, a draw leaves the music at half pitch; treating first needs card 9, the
		// stomach medicine, and a cure brings the pitch back to 1.
		pd.disease = PlayerData.eDisease.diarrhea;
		only (0);
		cmd ("draw");
		Assert.Equal (0.5f, SoundMgr.instance.bgm.pitch);
		cmd ("treat");
		Assert.Equal ("You need Stomach medicine", alert ());
		pd.inv.add (9, 1);
		cmd ("treat", "ok");
		Assert.Equal ("Healthy", s.gameMain.healtTxt.text);
		Assert.Equal ("comicTreament", s.gameMain.comicMovie.stateName);
		Assert.Equal (1f, SoundMgr.instance.bgm.pitch);
	}

	[Fact]
	public void aDealGivesItsCardOrNamesTheMissingGoods ()
	{
		cmd ("start trade", "sell", "store");
		var deal = pd.tradeSys.todayDealCardDc.First ();
		// A deal's value reads "card_count"; holding exactly that count means the trade leaves 0
		// of the paying card.
		int[] pay = deal.Value.Split ('_').Select (int.Parse).ToArray ();
		pd.inv.counts [pay [0]] = pay [1];
		cmd ("trade 1");
		Assert.Equal (new[] { 1, 0 }, new[] { pd.inv.getCount (deal.Key), pd.inv.getCount (pay [0]) });
		Assert.Equal ("Traded for " + CardData.getInfo (deal.Key, true), s.gameMain.tipsTxt.text);
		// The sell view was opened before the trade: the card it gave sells at today's price.
		cmd ("sell " + (deal.Key - 5));
		Assert.Equal (new[] { 100 + pd.tradeSys.getPrice () [deal.Key], 0 }, new[] { pd.money, pd.inv.getCount (deal.Key) });
		cmd ("trade 1");
		Assert.Equal ("Not enough " + CardData.getInfo (pay [0], true), alert ());
	}

	[Fact]
	public void aHeldCardSellsAndThePreviewHidesTheSellButtons ()
	{
		// A saved normal run holding two of card 7 is loaded by the start, so "sell 2" sells one
		// of them at today's price and leaves one.
		PlayerData run = new PlayerData (UIGameMain.eGameMode.normal);
		run.genius.list [0] = "bussinessman";
		run.inv.add (7, 2);
		run.save ();
		cmd ("start normal", "sell", "sell 2");
		Assert.Equal (100 + pd.tradeSys.getPrice () [7], pd.money);
		Transform slot = s.gameMain.cardSellObjs [1].transform;
		Assert.Equal ("(1)", text (slot, "card1/count"));
		// Preview mode hides the sell buttons and shows tomorrow's price; turning it off brings
		// the button back only where a card is held.
		cmd ("preview on");
		Assert.False (slot.FindChild ("buyBtn2 (1)").gameObject.activeSelf);
		Assert.Equal ("Tomorrow: " + pd.tradeSys.getTomorrowPrice () [7], text (slot, "card1/tomorrow"));
		cmd ("preview off");
		Assert.True (slot.FindChild ("buyBtn2 (1)").gameObject.activeSelf);
		Assert.False (s.gameMain.cardSellObjs [0].transform.FindChild ("buyBtn2 (1)").gameObject.activeSelf);
	}

	[Fact]
	public void aGeniusShowsItsDescription ()
	{
		cmd ("start normal", "genius 2");
		Assert.Equal (LocalizationManager.GetTermTranslation ("g_" + pd.genius.list [1] + "_des"), alert ());
	}

	[Fact]
	public void aGearLevelUpPaysAndRaisesTheWeightsOfTheRunInPlay ()
	{
		// The medic gear costs 10 at level 0 and 20 at level 1; after the level-up, cards from 8
		// on weigh 5 each out of a total of 104, so card 8 shows 500/104, about 4.8%.
		GData.deadCount = 1;
		cmd ("start normal", "gear", "gear medic");
		Assert.Equal ("LV 0/5 10", s.fateGear.LvTxt.text + " " + s.fateGear.needMoneyTxt.text);
		GData.money = 10;
		cmd ("lvup");
		Assert.Equal ("LV 1/5 20 0.0", s.fateGear.LvTxt.text + " " + s.fateGear.needMoneyTxt.text + " " + s.fateGear.moneyTxt.text);
		Assert.Equal (new[] { 5, 5, 5, 5 }, pd.weights.Skip (8));
		Assert.Equal ((500f / 104).ToString ("F1") + "%", pd.chanceAry [8]);
		cmd ("lvup");
		Assert.Equal ("Not enough fate sand", alert ());
	}

	[Fact]
	public void theDailyBonusComesOnceADay ()
	{
		// The first gear visit of the day grants 10 fate sand; after a restart on the same day no
		// alert comes and the total stays 10.
		cmd ("gear", "wait 1");
		Assert.Equal ("Daily bonus: 10 fate sand", alert ());
		restart ();
		cmd ("gear", "wait 1");
		Assert.Null (alert ());
		Assert.Equal (10f, GData.money);
	}

	[Fact]
	public void aCachedVideoShowsTheFreeButtonAndWatchingItAddsFateSand ()
	{
		GData.deadCount = 1;
		cmd ("gear");
		Assert.False (s.fateGear.freeBtn.activeSelf);
		// The free button appears only once a video is ready after the wait; watching it adds
		// between 1 and 2.5 fate sand.
		cmd ("wait 30");
		Assert.True (s.fateGear.freeBtn.activeSelf);
		cmd ("free");
		Assert.InRange (GData.money, 1f, 2.5f);
		Assert.Equal ("Fate sand +" + GData.money, alert ());
	}

	[Fact]
	public void adsTheBannerAnInterstitialAndMoreGames ()
	{
		cmd ("gear");
		// With no deaths yet the banner stays hidden; it shows once deadCount is above 0.
		Assert.False (admob.Admob.Instance ().bannerShown);
		GData.deadCount = 1;
		cmd ("close", "gear");
		Assert.True (admob.Admob.Instance ().bannerShown);
		cmd ("close", "wait 9", "moregames");
		Assert.Equal ("moreApps", ChartboostSDK.Chartboost.shown);
		// No interstitial is ready until one is loaded and a frame passes.
		Assert.False (ADMgr.instance.showIntlAD ());
		ADMgr.instance.loadInterstitial ();
		Host.frame ();
		Assert.True (ADMgr.instance.showIntlAD ());
		Assert.True (admob.Admob.Instance ().interstitialShown || ChartboostSDK.Chartboost.shown == "interstitial");
	}

	[Fact]
	public void soundMusicTheEffectPoolASingleEffectAndMute ()
	{
		SoundMgr m = SoundMgr.instance;
		Assert.Equal ("sfx/bgm", m.bgm.clip.name);
		for (int i = 0; i < 4; i++) {
			m.playEft ("sfx/e" + i);
		}
		// The pool holds three effect players, so the fourth effect played at once is dropped;
		// after a second the first player is reused for it.
		Assert.Equal ("sfx/e0 sfx/e1 sfx/e2", string.Join (" ", m.eftPlayers.Select (p => p.clip.name)));
		Host.run (1);
		m.playEft ("sfx/e3");
		Assert.Equal ("sfx/e3", m.eftPlayers [0].clip.name);
		m.playSingleEft ("sfx/eat1");
		m.playSingleEft ("sfx/drink1");
		// playSingleEft keeps one source under the "default" key, so the second call replaces the
		// clip, played at volume 0.4.
		AudioSource single = (AudioSource)((Hashtable)typeof (SoundMgr).GetField ("audioSourceHash", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue (m)) ["default"];
		Assert.Equal ("sfx/drink1 0.4", single.clip.name + " " + single.volume.ToString (CultureInfo.InvariantCulture));
		cmd ("sound");
		Assert.True (m.isMute ());
		restart ();
		// Mute survives a restart and shows as a "sound off" line after any info line.
		Assert.Equal ("[titlePanel]\nsound off", s.screen ());
		GData.deadCount = 1;
		cmd ("gear", "wait 30", "free", "close");
		Assert.Equal ("[titlePanel]\ninfo: Fate sand +" + GData.money + "\nsound off", s.screen ());
		cmd ("sound");
		Assert.Equal ("[titlePanel]\ninfo: Fate sand +" + GData.money, s.screen ());
	}

	[Fact]
	public void playTimeSurvivesAPauseAndANewStart ()
	{
		cmd ("wait 9", "pause");
		// The total play time saved on pause is restored after restart and formatted as hh:mm:ss.
		Assert.Equal (11, ES2.Load<int> ("ttime"));
		restart ();
		Assert.Equal (11, TotalTime.instance.secondTime);
		Assert.Equal ("00:00:11", TotalTime.instance.time);
	}

	[Fact]
	public void setLanguageSwitchesTheTextsAndTheCulture ()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		try {
			cmd ("lang Chinese", "start normal");
			Assert.Equal ("木材 x0", text (s.gameMain.invObj, "t0"));
			Assert.Equal ("zh", CultureInfo.CurrentCulture.Name);
			SetLanguage unknown = GameObject.Find ("English").GetComponent<SetLanguage> ();
			// An unknown language leaves the current one, Chinese, in place.
			unknown._Language = "Klingon";
			unknown.ApplyLanguage ();
			Assert.Equal ("Chinese", LocalizationManager.CurrentLanguage);
			unknown._Language = "English";
			cmd ("lang English", "draw");
			Assert.StartsWith ("Wood x", text (s.gameMain.invObj, "t0"));
			Assert.Equal ("en", CultureInfo.CurrentCulture.Name);
		} finally {
			// Culture is process-wide, so it is restored even when an assertion fails.
			CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = before;
		}
	}

	[Fact]
	public void theNextDayButtonMovesTheRunOnAndADeadlyDayEndsIt ()
	{
		cmd ("start survive");
		var tomorrow = pd.tradeSys.getTomorrowPrice ();
		cmd ("next");
		Assert.Equal ("2", s.gameMain.daysTxt.text);
		// Starting from 100, one survive day costs 10 hp, 20 water and 10 mind; tomorrow's price
		// table becomes today's as the same object.
		Assert.Equal (new[] { 90f, 80f, 90f }, new[] { s.gameMain.hpBar.value, s.gameMain.waterBar.value, s.gameMain.mindBar.value });
		Assert.Same (tomorrow, pd.tradeSys.getPrice ());
		int deal = pd.tradeSys.todayDealCardDc.Keys.First ();
		Assert.Contains (CardData.getInfo (deal, false), text (s.gameMain.cardObjs [0].transform, "card1"));
		// At 5 hp the next day kills, and game over still waits for the delay.
		pd.hp = 5;
		cmd ("next");
		Assert.False (shown ("gameOverPanel"));
		cmd ("wait 2");
		Assert.True (shown ("gameOverPanel"));
	}

	[Fact]
	public void tierCallsReportProgressAndUnlock ()
	{
		AchievementMgr a = AchievementMgr.instance;
		// Frames before and after the reports let the manager set up and then send; 3 clears of a
		// tier whose goal is 5 give 60%.
		Host.frame ();
		a.totalTimeReport (1800);
		a.clearCountReport (3);
		a.maxScore (20);
		a.maxCombo (5);
		a.maxLv (1);
		Host.frame ();
		// Each tier key maps to its reported percent; the next tiers, ttime3 and score3, get no
		// progress.
		Assert.Equal (new[] { 100.0, 100.0, 60.0, 100.0, 100.0 }, new[] { "ttime2", "score2", "ccount2", "combo1", "lv1" }.Select (k => Social.progress [k]));
		Assert.False (Social.progress.ContainsKey ("ttime3") || Social.progress.ContainsKey ("score3"));
		Hashtable node = (Hashtable)a.dumpData () ["ccount2"];
		Assert.Equal ("3 0", node ["cur"] + " " + node ["gs_diff"]);
	}

	[Fact]
	public void signingInResendsTheUnconfirmedThenShowsTheAchievementsAndTheLeaderboard ()
	{
		AchievementMgr a = AchievementMgr.instance;
		Host.frame ();
		Hashtable node = (Hashtable)a.dumpData () ["lv3"];
		// Progress 2 of 3 with gs_diff 1 is unsent; the first "achievements" signs in without UI,
		// sends 66% and clears gs_diff, and the second opens the UI.
		node ["cur"] = 2;
		node ["gs_diff"] = 1;
		bool called = false;
		a.loginSuccess = () => called = true;
		cmd ("achievements");
		Assert.Null (Social.shownUI);
		Assert.True (a.getIsLogin () && called);
		Assert.Equal (66.0, Social.progress ["lv3"]);
		Assert.Equal (0, node ["gs_diff"]);
		cmd ("achievements");
		Assert.Equal ("achievements", Social.shownUI);
		cmd ("leaderboard");
		Assert.Equal ("leaderboard", Social.shownUI);
	}

	[Fact]
	public void aPaidPurchaseAddsItsFateSandAndMarksThePlayer ()
	{
		GData.deadCount = 1;
		GData.money = 3;
		cmd ("gear", "iap");
		IAPDialog d = IAPDialog.intc;
		Assert.Equal ("3.0", d.fsTxt.text);
		Assert.Equal ("150 fate sand", text (d.itemList [1].transform, "Text"));
		// Without approval the payment fails: no fate sand, no wait spinner and no paid mark.
		cmd ("buy item1");
		Assert.Equal (3f, GData.money);
		Assert.False (d.waitObj.activeSelf || GData.hasIAP);
		IapppayWrap.approveNextPayment ();
		cmd ("buy item2");
		Assert.Equal ("153.0", d.fsTxt.text);
		Assert.True (GData.hasIAP);
		Assert.Equal (1, SaveData.getInt ("hasIAP"));
		GData.hasIAP = false;
		Product item = new Product ();
		item.definition.id = "item3";
		((IStoreListener)d).ProcessPurchase (new PurchaseEventArgs { purchasedProduct = item });
		Assert.Equal ("853.0", d.fsTxt.text);
		Assert.True (GData.hasIAP);
	}
}
