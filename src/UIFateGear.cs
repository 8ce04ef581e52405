/*
 * Runs the upgrade panel where the player spends currency to raise six gear stats, each chosen by
 * a toggle whose GameObject name picks the stat. `updateSelectedGear` shows the chosen stat's
 * level, next cost and description from `FateGearData`, and `handleLvUp` tries the level-up,
 * refreshes the view and raises card weights on the live `PlayerData`. The panel also offers the
 * shop through `IAPDialog` and a rewarded video, with events from `MsgCenter` and `ADMgr` keeping
 * the currency text, the free button and the video reward in sync.
 */
using System;
using System.Collections;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;


public class UIFateGear : MonoBehaviour {
	public Text moneyTxt;
	public Text desTxt;
	public Text LvTxt;
	public Text needMoneyTxt; //需求升值金额
	public Button lvUpBtn;
	public Toggle selectToggle;
	public ParticleSystem pt;
	//IAP
	public GameObject IAPBtn;
	public GameObject freeBtn;
	public Toggle[] gearAry;
	private FateGearData fateData;


	void Start () {
		fateData = FateGearData.fateData;

		// Keeps the currency text current whenever the currency changes anywhere, until
		// `OnDestroy` removes the listener.
		MsgCenter.instance.addListener ("FATESAND_CHANGE", updateView);
		updateView ();

		// `Invoke` looks up the method by its string name, so renaming `dailyBonus` silently stops
		// the bonus.
		this.Invoke ("dailyBonus", 1);

		GData.isOpenFateGear = true;
		updateSelectedGear ();

		// Registered once for the panel's lifetime, so the free button tracks video availability
		// even while the panel is hidden.
		ADMgr.instance.dispatcher.addListener (ADMgr.VIDEO_CACHED, showFreeBtn);
	}

	void OnEnable () {
		SoundMgr.instance.playEft ("sfx/gear", false,1,1);
		SoundMgr.instance.bgm.DOFade (0.5f, 0.5f);

		// Registered only while enabled, so a viewed video grants `getBonus` only when this panel
		// is showing. `OnDisable` removes it again.
		ADMgr.instance.dispatcher.addListener (ADMgr.VIDEO_VIEWED, getBonus);

		if (!GData.newUser) {
			ADMgr.instance.showBannerAD ();
		}
	}

	void OnDisable () {
		ADMgr.instance.dispatcher.removeListener (ADMgr.VIDEO_VIEWED, getBonus);

		if (!GData.newUser) {
			ADMgr.instance.hideBannerAD ();
		}
	}

	IEnumerator tipEveryGear () {

		yield return new WaitForSeconds (0.3f);

		for (int i = 0; i < gearAry.Length; i++) {
			gearAry[i].isOn = true;
			yield return new WaitForSeconds (0.2f);
		}
	}

	private void dailyBonus () {
		// Grants the bonus only when both conditions hold. With `daily` at 5 the player gets 15
		// and an alert on the main game panel.
		if (GData.newUser && GData.dailyBonus ()) {
			float v = 10 + FateGearData.fateData.daily;
			string txt = string.Format (LocalizationManager.GetTermTranslation ("dailybonus_des"), v);
			UIMgr.instance.gameMain.alert (txt);
			GData.addMoney (v);
		}
	}

	void OnDestroy () {
		fateData = null;

		MsgCenter.instance.removeListener ("FATESAND_CHANGE", updateView);

		ADMgr.instance.dispatcher.removeListener (ADMgr.VIDEO_CACHED, showFreeBtn);
		ADMgr.instance.dispatcher.removeListener (ADMgr.VIDEO_VIEWED, getBonus);
	}

	private void updateView (Message msg = null) {
		moneyTxt.text = GData.fixMoney;
	}

	private void updateSelectedGear () {
		// Dispatch is by exact toggle GameObject name. A name matching none of the six leaves the
		// level, cost and description unchanged.
		if (selectToggle.name == "ssr") {
			updateItem (fateData.SSRMoneyAry, fateData.SSRAry, fateData.SSRLv);
			desTxt.text = LocalizationManager.GetTermTranslation ("des_gear1");
		}
		else if (selectToggle.name == "earnMoney") {
			updateItem (fateData.earnMoneyAry, fateData.earnAry, fateData.earnMoneyLv);
			desTxt.text = LocalizationManager.GetTermTranslation ("des_gear2");
		}
		else if (selectToggle.name == "food") {
			updateItem (fateData.foodMoneyAry, fateData.foodAry, fateData.foodLv);
			desTxt.text = LocalizationManager.GetTermTranslation ("des_gear3");
		}
		else if (selectToggle.name == "water") {
			updateItem (fateData.waterMoneyAry, fateData.waterAry, fateData.waterLv);
			desTxt.text = LocalizationManager.GetTermTranslation ("des_gear4");
		}
		else if (selectToggle.name == "medic") {
			updateItem (fateData.medicMoneyAry, fateData.medicAry, fateData.medicLv);
			desTxt.text = LocalizationManager.GetTermTranslation ("des_gear5");
		}
		else if (selectToggle.name == "daily") {
			updateItem (fateData.dailyMoneyAry, fateData.dailyAry, fateData.dailyBonusLv);
			desTxt.text = LocalizationManager.GetTermTranslation ("des_gear6");
		}
	}

	/// <summary>
	/// Index 0 of `valueAry` is the starting level, so the maximum is `Length - 1`. With six values
	/// at level 2 this shows "LV 2/5" and the cost `moneyAry[3]`. At level 5 the button hides and
	/// "---" is shown. `moneyAry` must be at least as long as `valueAry`.
	/// </summary>
	private void updateItem (int[] moneyAry, int[] valueAry, int lv) {
		LvTxt.text = "LV " + lv + "/" + (valueAry.Length - 1);
		if (lv < valueAry.Length - 1) {
			needMoneyTxt.text = moneyAry[lv + 1] + "";
			lvUpBtn.gameObject.SetActive (true);
		}
		else {
			lvUpBtn.gameObject.SetActive (false);
			needMoneyTxt.text = "---";
		}
	}

	public void onToggleSelected (Toggle toggle) {
		// Turning a toggle off fires this too. That call is ignored, so only the newly selected
		// toggle updates the view.
		if (toggle.isOn) {
			selectToggle = toggle;
			updateSelectedGear ();
		}
	}

	public void buyIAP () {
		IAPDialog.intc.show (transform);
		SoundMgr.instance.playEft ("sfx/btn", false,1,1);
	}

	//视频
	public void freeFateSand () {
		SoundMgr.instance.playEft ("sfx/btn", false,1,1);
		ADMgr.instance.showBonusVideo ();
	}

	private void showFreeBtn (Message msg) {
		bool[] ary = msg.data as bool[];
		// `msg.data` must be a `bool[]` of at least two entries. The button hides only when both
		// are false.
		if (ary[0] == false && ary[1] == false) {
			freeBtn.SetActive (false);
		}
		else {
			freeBtn.SetActive (true);
		}

	}

	private void getBonus (Message msg) {
		// The roll is rounded to one decimal through a string round trip, so 1.8347 becomes "1.8"
		// and then 1.8. Both steps use the current culture, so they agree.
		float v = UnityEngine.Random.Range (1, 2.5f);
		v = float.Parse (v.ToString ("F1"));
		GData.addMoney (v);

		if (UIMgr.instance.curPanel is UIGameMain) {
			UIMgr.instance.gameMain.alert (LocalizationManager.GetTermTranslation ("fatesand") + " +" + v);
		}
		else if (UIMgr.instance.curPanel is UITitlePanel) {
			UIMgr.instance.titlePanel.alert (LocalizationManager.GetTermTranslation ("fatesand") + " +" + v);
		}

	}

	public void close () {
		gameObject.SetActive (false);
		// Restores the music volume that `OnEnable` lowered to 0.5.
		SoundMgr.instance.bgm.DOFade (0.8f, 0.5f);
		SoundMgr.instance.playEft ("sfx/btn", false,1,1);
	}

	/// <summary>
	/// Each branch calls the selected stat's level-up on `FateGearData`, and a true result plays
	/// the effects and refreshes the view before returning.
	/// </summary>
	public void handleLvUp () {

		if (selectToggle.name == "ssr") {
			if (fateData.lvUpSSR ()) {
				SoundMgr.instance.playEft ("sfx/lever", false,1,1);
				pt.Play ();
				updateSelectedGear ();
				if (PlayerData.instance != null && !PlayerData.instance.isDie) {
					// Raises the weight by the gap between the stat's current `ssr` value and the
					// table entry for the previous level. If `ssr` is 5 and `SSRAry[SSRLv - 1]` is
					// 2, card 5 gains 3. This is skipped when no player exists or the player is
					// dead.
					PlayerData.instance.increaseCardWeight (5, fateData.ssr - fateData.SSRAry[fateData.SSRLv - 1]);
				}
				return;
			}
		}
		else if (selectToggle.name == "earnMoney") {
			if (fateData.lvUpEarn ()) {
				SoundMgr.instance.playEft ("sfx/lever", false,1,1);
				pt.Play ();
				updateSelectedGear ();
				return;
			}
		}
		else if (selectToggle.name == "food") {
			if (fateData.lvUpFood ()) {
				SoundMgr.instance.playEft ("sfx/lever", false,1,1);
				pt.Play ();
				updateSelectedGear ();
				if (PlayerData.instance != null && !PlayerData.instance.isDie) {
					PlayerData.instance.increaseCardWeight (6, fateData.food - fateData.foodAry[fateData.foodLv - 1]);
				}
				return;
			}
		}
		else if (selectToggle.name == "water") {
			if (fateData.lvUpWater ()) {
				SoundMgr.instance.playEft ("sfx/lever", false,1,1);
				pt.Play ();
				updateSelectedGear ();
				if (PlayerData.instance != null && !PlayerData.instance.isDie) {
					PlayerData.instance.increaseCardWeight (7, fateData.water - fateData.waterAry[fateData.waterLv - 1]);
				}
				return;
			}
		}
		else if (selectToggle.name == "medic") {
			if (fateData.lvUpMedic ()) {
				SoundMgr.instance.playEft ("sfx/lever", false,1,1);
				pt.Play ();
				updateSelectedGear ();
				if (PlayerData.instance != null && !PlayerData.instance.isDie) {
					// The medic upgrade applies the same gap to four card indexes, 8 through 11,
					// then calls `getChance`.
					PlayerData.instance.increaseCardWeight (8, fateData.medic - fateData.medicAry[fateData.medicLv - 1]);
					PlayerData.instance.increaseCardWeight (9, fateData.medic - fateData.medicAry[fateData.medicLv - 1]);
					PlayerData.instance.increaseCardWeight (10, fateData.medic - fateData.medicAry[fateData.medicLv - 1]);
					PlayerData.instance.increaseCardWeight (11, fateData.medic - fateData.medicAry[fateData.medicLv - 1]);
					PlayerData.instance.getChance ();
				}
				return;
			}
		}
		else if (selectToggle.name == "daily") {
			if (fateData.lvUpDaily ()) {
				SoundMgr.instance.playEft ("sfx/lever", false,1,1);
				pt.Play ();
				updateSelectedGear ();
				return;
			}
		}

		// Reached when the level-up call returns false or the toggle name matches none. The
		// "tip_notfatesand" alert goes to whichever of the two panels is current, and nothing is
		// shown otherwise.
		if (UIMgr.instance.curPanel is UIGameMain) {
			UIMgr.instance.gameMain.alert (LocalizationManager.GetTermTranslation ("tip_notfatesand"));
		}
		else if (UIMgr.instance.curPanel is UITitlePanel) {
			UIMgr.instance.titlePanel.alert (LocalizationManager.GetTermTranslation ("tip_notfatesand"));
		}


	}

}
