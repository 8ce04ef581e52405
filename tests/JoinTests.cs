using System.Collections;
using System.Linq;
using com.ixberix.iapppaywrap;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The parts of the first commit that are joined: the day step, achievements, the purchase flag.
public class JoinTests : SceneTest
{
	[Fact]
	public void theNextDayButtonMovesTheRunOnAndADeadlyDayEndsIt ()
	{
		cmd ("start survive");
		var tomorrow = pd.tradeSys.getTomorrowPrice ();
		cmd ("next");
		Assert.Equal ("2", s.gameMain.daysTxt.text);
		Assert.Equal (new[] { 90f, 80f, 90f }, new[] { s.gameMain.hpBar.value, s.gameMain.waterBar.value, s.gameMain.mindBar.value });
		Assert.Same (tomorrow, pd.tradeSys.getPrice ());
		int deal = pd.tradeSys.todayDealCardDc.Keys.First ();
		Assert.Contains (CardData.getInfo (deal, false), text (s.gameMain.cardObjs [0].transform, "card1"));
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
		Host.frame ();
		a.totalTimeReport (1800);
		a.clearCountReport (3);
		a.maxScore (20);
		a.maxCombo (5);
		a.maxLv (1);
		Host.frame ();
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
