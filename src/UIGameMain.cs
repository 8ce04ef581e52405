/*
 * Drives the main play screen for the PlayerData singleton. Each action button (draw, eat, drink,
 * treat, calm, trade, next day) calls the matching PlayerData method, and the screen is then
 * redrawn through updatePlayerState. initData must run first: it sets pd and gMode, registers the
 * sickness listener that close removes, and enables the buttons that suit the game mode. The store
 * rows get click delegates that capture each row's own values. Tips are hidden by timed Invoke
 * calls, and alerts are prefab copies under alertLayer. The end-of-run paths pick a win or game
 * over from how many of card 5 the player holds, then delete the saved data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DG.Tweening;

public class UIGameMain : MonoBehaviour, I_UIPanel
{
	public Slider hpBar;
	public Slider waterBar;
	public Slider mindBar;
	public Text moneyTxt;
	public Text daysTxt;
	public Text healtTxt;
	public Text invTxt;
	public Transform invObj;
	public Animator animator;
	public Animator comicMovie;
	public PlayerData pd;
	public GameObject bussinessBtn;
	public GameObject actDraw;
	public GameObject actEat;
	public GameObject actDrink;
	public GameObject actMedic;
	public GameObject actCalm;
	public GameObject actTrade;
	public GameObject actNextDay;
	public ParticleSystem newRecordPt;

	/// <summary>
	/// Filled by tipDisease and keyed by message name, so a repeated name overwrites the older
	/// entry; initData clears it at the start of each run.
	/// </summary>
	public Dictionary<string, Message> msgDc = new Dictionary<string, Message>();

	public enum eGameMode
	{
		normal,
		trade,
		survive,
		combo100
	}

	/// <summary>
	/// Copied from GData.gameMode in initData; delayToDie and delayHideSSRTips read GData.gameMode
	/// directly instead.
	/// </summary>
	eGameMode gMode;
	public Text modeTip;
	public GameObject gameTip;

	void I_UIPanel.open()
	{
		this.gameObject.SetActive (true);
		newRecordPt.gameObject.SetActive (false);
	}

	void I_UIPanel.close()
	{
		newRecordPt.gameObject.SetActive (false);
		// The count is taken once before the loop. Destroy only takes effect at the end of the
		// frame, so GetChild(i) still finds every alert while the loop runs.
		int childCount = alertLayer.childCount;
		for (int i = 0; i < childCount; i++) {
			Destroy (alertLayer.GetChild(i).gameObject);
		}
		tipsSSRObj.SetActive (false);
		this.gameObject.SetActive (false);

		// close can run before initData has ever set pd, hence the null check.
		if (pd != null) {
			pd.dispatcher.removeListener("PlayerData_Sick", tipDisease);
		}
	}

	void I_UIPanel.initData()
	{
		gMode = GData.gameMode;
		pd = PlayerData.instance;

		// close removes this listener, so each initData needs a matching close to keep a single
		// registration.
		pd.dispatcher.addListener("PlayerData_Sick", tipDisease);

		pd.getChance ();
		initGenius ();
		updatePlayerState ();
		refreshStore ();
		storeObj.SetActive (false);
		bussinessBtn.SetActive (pd.genius.isBussinessMan);

		// Keeps sickness messages from an earlier run from carrying into this one.
		msgDc.Clear ();

		// Trade mode enables only trade and next day, and combo100 enables only draw. Survive and
		// normal enable every action; normal shows gameTip in place of modeTip.
		if (gMode == eGameMode.trade) {
			actDraw.GetComponent<Button> ().interactable = false;
			actEat.GetComponent<Button> ().interactable = false;
			actDrink.GetComponent<Button> ().interactable = false;
			actMedic.GetComponent<Button> ().interactable = false;
			actCalm.GetComponent<Button> ().interactable = false;
			actTrade.GetComponent<Button> ().interactable = true;
			actNextDay.GetComponent<Button> ().interactable = true;
			modeTip.gameObject.SetActive (true);
			gameTip.gameObject.SetActive (false);
			modeTip.text = I2.Loc.LocalizationManager.GetTermTranslation ("trademode");
		} else if (gMode == eGameMode.combo100) {
			actDraw.GetComponent<Button> ().interactable = true;
			actEat.GetComponent<Button> ().interactable = false;
			actDrink.GetComponent<Button> ().interactable = false;
			actMedic.GetComponent<Button> ().interactable = false;
			actCalm.GetComponent<Button> ().interactable = false;
			actTrade.GetComponent<Button> ().interactable = false;
			actNextDay.GetComponent<Button> ().interactable = false;
			modeTip.gameObject.SetActive (true);
			gameTip.gameObject.SetActive (false);
			modeTip.text = I2.Loc.LocalizationManager.GetTermTranslation ("100combo");
		} else if (gMode == eGameMode.survive) {
			actDraw.GetComponent<Button> ().interactable = true;
			actEat.GetComponent<Button> ().interactable = true;
			actDrink.GetComponent<Button> ().interactable = true;
			actMedic.GetComponent<Button> ().interactable = true;
			actCalm.GetComponent<Button> ().interactable = true;
			actTrade.GetComponent<Button> ().interactable = true;
			actNextDay.GetComponent<Button> ().interactable = true;
			modeTip.gameObject.SetActive (true);
			gameTip.gameObject.SetActive (false);
			modeTip.text = I2.Loc.LocalizationManager.GetTermTranslation ("survivemode");
		} else {
			modeTip.gameObject.SetActive (false);
			gameTip.gameObject.SetActive (true);
			actDraw.GetComponent<Button> ().interactable = true;
			actEat.GetComponent<Button> ().interactable = true;
			actDrink.GetComponent<Button> ().interactable = true;
			actMedic.GetComponent<Button> ().interactable = true;
			actCalm.GetComponent<Button> ().interactable = true;
			actTrade.GetComponent<Button> ().interactable = true;
			actNextDay.GetComponent<Button> ().interactable = true;
		}

		// The mode hints are delayed one second through Invoke by method name, so renaming
		// tipSsrChance or tradeModeTip breaks them with no compile error.
		if (gMode == eGameMode.combo100) {
			Invoke("tipSsrChance", 1f);
		} else if (gMode == eGameMode.trade) {
			Invoke("tradeModeTip", 1f);
		}
	}

	void tipSsrChance()
	{
		// Index 5 of chanceAry is the card that triggers the SSR tip and counts toward the win.
		alert(I2.Loc.LocalizationManager.GetTermTranslation ("ssrchance2") + pd.chanceAry [5]);
	}

	void tradeModeTip()
	{
		alert(I2.Loc.LocalizationManager.GetTermTranslation ("tip_trademode"));
	}

	UnityEngine.GameObject I_UIPanel.content
	{
		get
		{
			return this.gameObject;
		}
	}

	void Start()
	{
		if (gMode == eGameMode.normal && GData.newUser) {
			alert (I2.Loc.LocalizationManager.GetTermTranslation ("tip_genius"));
		}
	}

	public void initGenius()
	{
		// The loop is bounded by geniusTxtAry.Length, so genius.list must hold at least that many
		// entries. The object name stores the genius key that showGeniusDes later reads back.
		for (int i = 0; i < geniusTxtAry.Length; i++) {
			geniusTxtAry [i].gameObject.name = pd.genius.list [i];
			geniusTxtAry [i].text = I2.Loc.LocalizationManager.GetTermTranslation("g_" + pd.genius.list [i]);
		}
	}

	void delayToDie()
	{
		// In normal mode, holding 100 or more of card 5 at death counts as a win; every other case
		// shows the game over panel. The save is deleted on both paths.
		if (pd.inv.getCount (5) >= 100 && GData.gameMode == eGameMode.normal) {
			gameWin ();
			PlayerData.instance.delData ();
		} else {
			UIMgr.instance.showPanel ("gameOverPanel");
			PlayerData.instance.delData ();
		}
	}

	public void updatePlayerState()
	{
		// A new 0.5 s DOValue tween starts only when a value changed, so unchanged bars are not
		// re-animated.
		if (hpBar.value != pd.hp) {
			hpBar.DOValue (pd.hp, 0.5f);
		}
		if (waterBar.value != pd.water) {
			waterBar.DOValue (pd.water, 0.5f);
		}
		if (mindBar.value != pd.mind) {
			mindBar.DOValue (pd.mind, 0.5f);
		}
		daysTxt.text = pd.days + "";
		moneyTxt.text = pd.money + "";

		// While sick, the music pitch drops to 0.5 and the sickness name is shown in red;
		// treatment and gameWin set the pitch back to 1.
		if (pd.disease != PlayerData.eDisease.no) {
			SoundMgr.instance.bgm.pitch = 0.5f;
			healtTxt.text = "<color=#ff0000>" + I2.Loc.LocalizationManager.GetTermTranslation(pd.disease.ToString()) + "</color>";
		} else {
			SoundMgr.instance.bgm.pitch = 1f;
			healtTxt.text = I2.Loc.LocalizationManager.GetTermTranslation(pd.disease.ToString());
		}

		// Expects children named t0 to t11 under invObj, one for each card id 0 to 11.
		for (int i = 0; i < 12; i++) {
			invObj.FindChild("t" + i).GetComponent<Text>().text = CardData.getInfo(i, true) + " x" + pd.inv.getCount(i);
		}

		mindStateTxt.text = I2.Loc.LocalizationManager.GetTermTranslation(pd.mindState.ToString());
	}

	public void drawCard()
	{
		// A result of 0 or more is the card drawn. -1 means the draw failed (a combo100 run ends
		// here, other modes show a no-money alert). -2 leads to delayToDie after 3 s.
		int cardID = pd.drawCard();
		if (cardID >= 0) {
			
			// The first matching state picks the animation: crazy, then hp below 30, then water
			// below 30. For example, hp 20 with water 10 plays comicDrawHpLow.
			if (pd.mindState == PlayerData.eMindState.crazy) {
				comicMovie.CrossFade ("comicDrawCrazy", 0);
			} else if (pd.hp < 30) {
				comicMovie.CrossFade ("comicDrawHpLow", 0);
			} else if (pd.water < 30) {
				comicMovie.CrossFade ("comicDrawWaterLow", 0);
			} else {
				comicMovie.CrossFade ("comicDraw", 0);
			}



			// Card 5 shows the SSR panel with earnMoney divided by 10 (earnMoney 25 shows "+2.5")
			// and hides the normal tip. delayHideSSRTips then runs 3 s later and may end the run
			// as a win.
			if (cardID == 5) {
				tipsSSRObj.SetActive (true);
				(tipsSSRObj.transform.FindChild ("SSRTip/fatesand/num").GetComponent<Text> ()).text = "+" + (FateGearData.fateData.earnMoney / 10f);
				tipsSSRObj.transform.DOScale (new Vector3(0.5f,0.5f, 1f), 0.3f).From().SetEase(Ease.OutBack); 
				Invoke ("delayHideSSRTips", 3);
				tipsObj.SetActive (false);
				SoundMgr.instance.playEft ("sfx/ssr");
			} else {
				tipsSSRObj.SetActive (false);

				if (pd.genius.isGambler) {
					// Cards with id above 5 pass isFood, so showTip switches to the bgfood
					// background; gamblers also see the card's chance value.
					showTip (I2.Loc.ScriptLocalization.Get ("get") + CardData.getInfo (cardID, true) + "\n(" + pd.chanceAry[cardID] + ")", 1, cardID > 5);
				} else {
					showTip (I2.Loc.ScriptLocalization.Get ("get") + CardData.getInfo (cardID, true), 1, cardID > 5);
				}
				SoundMgr.instance.playEft ("sfx/drawcard");
			}
		} else if (cardID == -1) {
			// The combo score is the count of card 5, and only a strictly higher score sets a
			// record. Holding 42 against a record of 40 saves and reports 42 and plays the record
			// particles; 40 against 40 changes nothing.
			if (gMode == eGameMode.combo100) {
				int comboV = pd.inv.getCount (5);
				if (comboV > GData.combo100ModeMaxCount) {
					GData.combo100ModeMaxCount = comboV;
					AchievementMgr.instance.reportScore ("com.quanera.drawcardlife.combo100", GData.combo100ModeMaxCount);
					UIMgr.instance.gameMain.newRecordPt.gameObject.SetActive (true);
				}
				// money fills any {0} in the comboresult term. Pressing OK returns to the title
				// panel.
				alert (string.Format(I2.Loc.LocalizationManager.GetTermTranslation ("comboresult") + comboV + "%", PlayerData.instance.money), delegate {
					UIMgr.instance.showPanel("titlePanel");
				});
			} else {
				alert (I2.Loc.LocalizationManager.GetTermTranslation ("tip_nomoney"));
				SoundMgr.instance.playEft ("sfx/btn");
			}
		} else if (cardID == -2) {
			// The SSR panel shows again before death. The return skips updatePlayerState, leaving
			// the bars as they were until delayToDie runs.
			tipsSSRObj.SetActive (true);
			tipsSSRObj.transform.DOScale (new Vector3(0.5f,0.5f, 1f), 0.3f).From().SetEase(Ease.OutBack); 
			Invoke ("delayToDie", 3);
			return;
		}
		updatePlayerState ();
	}

	public void nextDay()
	{
		animator.CrossFade ("FadeInOut", 0);
		SoundMgr.instance.bgm.DOFade (0.5f, 0.5f);
		SoundMgr.instance.playEft ("sfx/btn");
		// When nextDay returns false, death follows after 3 s and the store keeps the old day's
		// deals.
		if (!pd.nextDay ()) {
			Invoke ("delayToDie", 3);
			return;
		}
		updatePlayerState ();
		refreshStore ();
	}

	public void eatFood()
	{
		if (pd.eatFood ()) {
			comicMovie.CrossFade ("comicEat", 0);
			updatePlayerState ();
			SoundMgr.instance.playSingleEft ("sfx/eat1");
		} else {
			SoundMgr.instance.playEft ("sfx/btn");
			alert (I2.Loc.LocalizationManager.GetTermTranslation ("tip_nofood"));
		}
	}

	public void drinkWater()
	{
		if (pd.drinkWater ()) {
			comicMovie.CrossFade ("comicDrink", 0);
			updatePlayerState ();
			SoundMgr.instance.playSingleEft ("sfx/drink1");
		} else {
			SoundMgr.instance.playEft ("sfx/btn");
			alert (I2.Loc.LocalizationManager.GetTermTranslation ("tip_nowater"));
		}
	}

	public void calmDown()
	{
		SoundMgr.instance.playEft ("sfx/btn");
		if (pd.calmDown ()) {
			comicMovie.CrossFade ("comicCalmDown", 0);
			updatePlayerState ();
		} else {
			alert (I2.Loc.LocalizationManager.GetTermTranslation ("tip_notranquilizer"));
		}
	}

	public void treatment()
	{
		SoundMgr.instance.playEft ("sfx/btn");
		int result = pd.treatment ();
		// A negative result is the negated id of the medicine card needed; a result of -7 names
		// card 7 in the alert. A result of 0 means the player is not sick.
		if (result < 0) {
			alert (string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("tip_nomedic"), CardData.getInfo (Mathf.Abs (result), true)));
		} else if (result == 0) {
			alert (I2.Loc.LocalizationManager.GetTermTranslation ("tip_nosick"));
		} else {
			SoundMgr.instance.bgm.pitch = 1f;
			// The treatment animation plays only after the player presses OK on the alert.
			alert (I2.Loc.LocalizationManager.GetTermTranslation ("tip_fixSick"),delegate {
				comicMovie.CrossFade ("comicTreament", 0);
			});
			updatePlayerState ();
		}
	}

	//----------------------------------
	//store

	public GameObject storeObj;
	public GameObject[] cardObjs;
	public GameObject[] cardSellObjs;
	public Text mindStateTxt;

	public void refreshStore()
	{
		int i = 0;
		// Rows fill in the dictionary's key order, so cardObjs needs at least as many entries as
		// there are deals today.
		foreach(int cardID in pd.tradeSys.todayDealCardDc.Keys)
		{
			cardObjs[i].transform.FindChild("card1").GetComponent<Text>().text = "<color=#FBE637FF>" + CardData.getInfo(cardID, false) + "</color>";

			string cardInfo = pd.tradeSys.todayDealCardDc[cardID];

			// Each value has the form "id_count". "3_2" gives aCardID 3 and aCardNum 2; that card
			// and amount are shown as the price and passed with the key card to pd.tradeCard.
			string[] tempAry = cardInfo.Split ('_');
			int aCardID = int.Parse (tempAry [0]);
			int aCardNum = int.Parse (tempAry [1]);
			// These locals are captured by the click delegate below, so each button trades its own
			// row's cards.
			int tradeCard = cardID;

			string cardName = CardData.getInfo (aCardID, true) + " x" + tempAry[1];
			// The "id_count" name lets later caption refreshes rebuild the text without the deal
			// dictionary.
			cardObjs[i].gameObject.name = aCardID + "_" + tempAry [1];
			// A tradeCardNum above 1 colours the cost dark red, below 1 green, and exactly 1
			// leaves it uncoloured.
			if (pd.genius.tradeCardNum > 1f) {
				cardName = "<color=#760c0c>" + cardName + "</color>";
			} else if (pd.genius.tradeCardNum < 1f) {
				cardName = "<color=#007f00>" + cardName + "</color>";
			}
			cardObjs [i].transform.FindChild ("card1/Text (1)").GetComponent<Text> ().text = cardName;

			Button btn = cardObjs [i].transform.FindChild ("buyBtn2 (1)").GetComponent<Button>();
			// refreshStore runs every day, so old listeners are removed before a new one is added;
			// otherwise one click would fire several trades.
			btn.onClick.RemoveAllListeners ();
			btn.onClick.AddListener (delegate {
				SoundMgr.instance.playEft ("sfx/btn");
				if(pd.tradeCard(aCardID, tradeCard, aCardNum)){
					updatePlayerState();
					showTip (string.Format(I2.Loc.LocalizationManager.GetTermTranslation ("tip_trade"), CardData.getInfo (tradeCard, true)), 1, true);
					// After a trade, every buy caption is redrawn with the player's current count
					// of that card.
					for (int j = 0; j < cardObjs.Length; j++) {
						string[] temp = cardObjs[j].gameObject.name.Split ('_');
						int cardID1 = int.Parse (temp [0]);
						string cardName1 = CardData.getInfo (cardID1, true) + " x" + temp [1] + "\n(" + pd.inv.getCount (cardID1) + ")";
						if (pd.genius.tradeCardNum > 1f) {
							cardName1 = "<color=#760c0c>" + cardName1 + "</color>";
						} else if (pd.genius.tradeCardNum < 1f) {
							cardName1 = "<color=#007f00>" + cardName1 + "</color>";
						}
						cardObjs [j].transform.FindChild ("card1/Text (1)").GetComponent<Text> ().text = cardName1;
					}

					// Card ids 6 to 11 map to sell rows 0 to 5, which only matches if the sell
					// rows were filled in that id order. Getting such a card shows that row's sell
					// button.
					int ii = -1;
					if (tradeCard == 6) {
						ii = 0;
					} else if (tradeCard == 7) {
						ii = 1;
					} else if (tradeCard == 8) {
						ii = 2;
					} else if (tradeCard == 9) {
						ii = 3;
					} else if (tradeCard == 10) {
						ii = 4;
					} else if (tradeCard == 11) {
						ii = 5;
					}
					if (ii != -1) {
						cardSellObjs [ii].transform.FindChild ("buyBtn2 (1)").gameObject.SetActive (true);
						cardSellObjs [ii].transform.FindChild ("card1/count").GetComponent<Text> ().text = "(" + pd.inv.getCount (tradeCard) + ")";
					}
				}else {
					string str = I2.Loc.LocalizationManager.GetTermTranslation ("tip_notenough");
					alert(string.Format(str, CardData.getInfo(aCardID, true)));
				}
			});
			i++;
		}
	}

	public void showSellStore(GameObject obj)
	{
		showObj (obj);

		// Sell rows fill in the key order of priceDc, and the row lookups below and in
		// onToggleValueChanged rely on that order being ids 6 to 11.
		Dictionary<int, int> priceDc = pd.tradeSys.getPrice();
		Dictionary<int, int> tomorrowPriceDc = pd.tradeSys.getTomorrowPrice();

		int i = 0;
		foreach(int cardID in priceDc.Keys)
		{
			cardSellObjs[i].transform.FindChild("card1").GetComponent<Text>().text = "<color=#FBE637FF>" + CardData.getInfo(cardID, false) + "</color>";

			int price = priceDc [cardID];
			int cardID1 = cardID;
			cardSellObjs [i].transform.FindChild ("card1/Text (1)").GetComponent<Text> ().text = I2.Loc.LocalizationManager.GetTermTranslation("price") + price;
			cardSellObjs [i].transform.FindChild ("card1/tomorrow").GetComponent<Text> ().text = I2.Loc.LocalizationManager.GetTermTranslation("tomorrow_price") + tomorrowPriceDc [cardID];
			// Tomorrow's price stays hidden until onToggleValueChanged turns it on.
			cardSellObjs [i].transform.FindChild ("card1/tomorrow").gameObject.SetActive (false);

			Button btn = cardSellObjs [i].transform.FindChild ("buyBtn2 (1)").GetComponent<Button> ();

			// The listener is bound even while the button is hidden, as a trade may show it later.
			btn.gameObject.SetActive (pd.inv.hasCard (cardID1,1));
			btn.onClick.RemoveAllListeners ();
			Text label = cardSellObjs [i].transform.FindChild ("card1/count").GetComponent<Text> ();
			label.text = "(" + pd.inv.getCount (cardID1) + ")";
			btn.onClick.AddListener (delegate {
				SoundMgr.instance.playEft ("sfx/btn");
				// Money is credited only after consume has removed the card.
				if (pd.inv.consume (cardID1, 1)) {
					pd.money += price;
					updatePlayerState ();
					string str = I2.Loc.LocalizationManager.GetTermTranslation ("soldout");
					showTip(string.Format(str, CardData.getInfo(cardID1, true), price));

					int ii = -1;
					if (cardID1 == 6) {
						ii = 0;
					} else if (cardID1 == 7) {
						ii = 1;
					} else if (cardID1 == 8) {
						ii = 2;
					} else if (cardID1 == 9) {
						ii = 3;
					} else if (cardID1 == 10) {
						ii = 4;
					} else if (cardID1 == 11) {
						ii = 5;
					}
					if (ii != -1) {
						cardSellObjs [ii].transform.FindChild ("card1/count").GetComponent<Text> ().text = "(" + pd.inv.getCount (cardID1) + ")";
					}

					// The sell button is hidden once the last copy has been sold.
					if (!pd.inv.hasCard (cardID1,1)) {
						btn.gameObject.SetActive (false);
					}
				} else {
					alert(I2.Loc.LocalizationManager.GetTermTranslation("tip_syserror"));
				}
			});
			i++;
		}

		SoundMgr.instance.playEft ("sfx/btn");

		for (int j = 0; j < cardObjs.Length; j++) {
			string[] temp = cardObjs[j].gameObject.name.Split ('_');
			int cardID1 = int.Parse (temp [0]);
			string cardName1 = CardData.getInfo (cardID1, true) + " x" + temp [1] + "\n(" + pd.inv.getCount (cardID1) + ")";
			if (pd.genius.tradeCardNum > 1f) {
				cardName1 = "<color=#760c0c>" + cardName1 + "</color>";
			} else if (pd.genius.tradeCardNum < 1f) {
				cardName1 = "<color=#007f00>" + cardName1 + "</color>";
			}
			cardObjs [j].transform.FindChild ("card1/Text (1)").GetComponent<Text> ().text = cardName1;
		}
		// The business toggle starts off each time the sell store opens.
		if (bussinessBtn.activeSelf && bussinessBtn.GetComponent<Toggle> ().isOn) {
			bussinessBtn.GetComponent<Toggle> ().isOn = false;
		}
	}

	/// <summary>
	/// On: the six sell buttons are hidden and tomorrow's prices shown, so nothing can be sold
	/// while previewing. Off: row j is matched with card id j + 6, and its button shows only if the
	/// player holds one.
	/// </summary>
	public void onToggleValueChanged(bool value)
	{
		if(value){
			for (int i = 0; i < 6; i++) {
				Button btn = cardSellObjs [i].transform.FindChild ("buyBtn2 (1)").GetComponent<Button> ();
				btn.gameObject.SetActive (false);
				cardSellObjs [i].transform.FindChild ("card1/tomorrow").gameObject.SetActive (true);
			}
		}else{
			int j = 0;
			for (int i = 6; i <= 11;i++) {
				Button btn = cardSellObjs [j].transform.FindChild ("buyBtn2 (1)").GetComponent<Button> ();
				cardSellObjs [j].transform.FindChild ("card1/tomorrow").gameObject.SetActive (false);
				j++;
				if (pd.inv.hasCard (i,1)) {
					btn.gameObject.SetActive (true);
				}else{
					btn.gameObject.SetActive (false);
				}
			}

		}
	}

	//----------------------------------
	//tips

	private void showTip(string tipInfo, float duration = 1f, bool isFood = false)
	{
		// Cancelling the pending hide gives a new tip its full duration, instead of being hidden
		// by the previous tip's timer.
		if(IsInvoking("delayHideTips")){
			CancelInvoke ("delayHideTips");
		}
		if (isFood) {
			tipsObj.transform.FindChild ("bgC").gameObject.SetActive (false);
			tipsObj.transform.FindChild ("bgfood").gameObject.SetActive (true);
		} else {
			tipsObj.transform.FindChild ("bgC").gameObject.SetActive (true);
			tipsObj.transform.FindChild ("bgfood").gameObject.SetActive (false);
		}
		tipsObj.SetActive (true);
		tipsTxt.text = tipInfo;
		// The position is reset first because From(true) is relative. The tip slides down from y
		// 23.6 to -26.4 in 0.15 s.
		tipsObj.transform.localPosition = new Vector3 (0,-26.4f,0);
		tipsObj.transform.DOLocalMoveY (50, 0.15f).From(true).SetEase(Ease.Linear); ;
		Invoke ("delayHideTips", duration);
	}

	public GameObject tipsObj;
	public Text tipsTxt;
	public GameObject tipsSSRObj;

	public void showObj(GameObject obj)
	{
		obj.SetActive (true);
		obj.transform.DOScale (new Vector3(0.5f,0.5f, 1f), 0.3f).From().SetEase(Ease.OutBack); ;
	}

	public void closeObj(GameObject obj)
	{
		SoundMgr.instance.playEft ("sfx/btn");
		obj.SetActive (false);
	}

	void delayHideTips()
	{
		tipsObj.SetActive (false);
	}

	void delayHideSSRTips()
	{
		tipsSSRObj.SetActive (false);
		// Same win rule as delayToDie, checked when the SSR tip closes so that drawing the 100th
		// card 5 wins at once.
		if (GData.gameMode == eGameMode.normal && pd.inv.getCount (5) >= 100) {
			gameWin ();
			PlayerData.instance.delData ();
		}
	}

	//----------------------------------
	//alert

	public GameObject alertPrb;
	public Transform alertLayer;

	public void alert(string info, UnityEngine.Events.UnityAction act = null)
	{
		// Each call makes a new instance, so several alerts can be stacked under alertLayer.
		GameObject alertObj = GameObject.Instantiate (alertPrb);
		alertObj.transform.SetParent (alertLayer);
		alertObj.transform.localScale = Vector3.one;
		alertObj.transform.localPosition = Vector3.zero;
		alertObj.GetComponent<RectTransform> ().sizeDelta = new Vector2(0,0);
		// Assigning a new event drops any listeners the prefab's OK button had. The destroy
		// listener is added after it, so the callback runs before the alert is destroyed.
		if(act != null){
			Button.ButtonClickedEvent bce = new Button.ButtonClickedEvent ();
			bce.AddListener (act);
			alertObj.transform.FindChild ("content/ok").GetComponent<Button>().onClick = bce;
		}

		alertObj.transform.FindChild ("content/ok").GetComponent<Button>().onClick.AddListener (delegate {
			Destroy(alertObj);
		});

		Transform content = alertObj.transform.GetChild(0);
		content.DOScale(new Vector3(0.5f,0.5f,1f), 0.3f).From().SetEase(Ease.OutBack);

		alertObj.transform.FindChild ("content/info").GetComponent<Text> ().text = info;
	}

	//----------------------------------
	//genius
	public Text[] geniusTxtAry;

	void tipDisease(Message msg)
	{
		// Only stores the message; nothing is shown here.
		msgDc [msg.name] = msg;
	}

	public void showGeniusDes(Text txt)
	{
		// txt's object name is the genius key that initGenius set.
		string settingKey = pd.genius.getGeniusInfoKey (txt.gameObject.name);
		alert (I2.Loc.LocalizationManager.GetTermTranslation (settingKey));
		SoundMgr.instance.playEft ("sfx/btn");
	}

	//----------------------------------
	//win

	public void gameWin()
	{
		// Resets any pitch drop caused by sickness.
		SoundMgr.instance.bgm.pitch = 1f;

		string evtName = "GameWin";
		Dictionary<string, object> paramDic = new Dictionary<string, object>();
		paramDic.Add ("days", PlayerData.instance.days);
		paramDic.Add ("hasIAP", GData.hasIAP);
		Analytics.CustomEvent (evtName, paramDic);
			UIMgr.instance.showPanel ("WinPanel");
			// Fewer days is better, so the record changes only when this run took strictly fewer
			// days.
			if (pd.days < GData.minDaysBeat) {
				GData.minDaysBeat = pd.days;
				AchievementMgr.instance.reportScore ("com.quanera.drawcardlife.minday", GData.minDaysBeat);
			}
			GData.tagGameWin ();
	}

	//----------------------------------
	void OnApplicationPause(bool pause) {
		// The game is saved when the app is paused as well as on quit.
		if (pause) {
			pd.save ();
		}
	}

	void OnApplicationQuit() {
		pd.save ();
	}
}
