/*
 * Holds the player's lasting totals in static fields: fate sand, run counts, records and settings.
 * load reads them from SaveData, and save writes every field back and commits. addMoney,
 * tagGameWin and dailyBonus change a field and save at once, while gameMode is kept only in
 * memory.
 */
using System;
using System.Globalization;

/// <summary>
/// The player's data across runs, kept in SaveData: loaded at the start, written by save().
/// </summary>
public static class GData
{
	public static float money; //命运之沙
	public static int deadCount;
	public static int winCount;
	public static int maxDays;
	/// <summary>
	/// 9999 is the value while nothing is saved; load falls back to it when the key is missing.
	/// </summary>
	public static int minDaysBeat = 9999;
	public static int combo100ModeMaxCount;
	public static bool hasIAP;
	public static bool isMute;
	public static bool isOpenFateGear;
	public static string bonusDay;
	public static UIGameMain.eGameMode gameMode;

	public static string fixMoney {
		// Always one decimal: 1.5 shows as 1.5, 3 as 3.0.
		get { return money.ToString ("F1"); }
	}

	// True until the first run has ended.
	public static bool newUser {
		get { return deadCount == 0 && winCount == 0; }
	}

	public static void addMoney (float v)
	{
		money += v;
		save ();
		// Listeners get the new total, sent after the save.
		MsgCenter.instance.dispatch (new Message ("FATESAND_CHANGE", null, money));
	}

	public static void tagGameWin ()
	{
		winCount++;
		save ();
	}

	// True the first time it is asked on a calendar day.
	public static bool dailyBonus ()
	{
		// The date comes from the local clock in a fixed format, so the bonus day changes at local
		// midnight.
		string today = DateTime.Today.ToString ("yyyyMMdd", CultureInfo.InvariantCulture);
		if (bonusDay == today) {
			return false;
		}
		bonusDay = today;
		save ();
		return true;
	}

	public static void load ()
	{
		string m = SaveData.getStr ("money");
		// Money is stored as a string in the invariant culture, so a saved 1.5 reads back the same
		// under any locale.
		money = m == null ? 0 : float.Parse (m, CultureInfo.InvariantCulture);
		deadCount = SaveData.getInt ("deadCount");
		winCount = SaveData.getInt ("winCount");
		maxDays = SaveData.getInt ("maxDays");
		minDaysBeat = SaveData.hasKey ("minDaysBeat") ? SaveData.getInt ("minDaysBeat") : 9999;
		combo100ModeMaxCount = SaveData.getInt ("combo100ModeMaxCount");
		hasIAP = SaveData.getInt ("hasIAP") == 1;
		isMute = SaveData.getInt ("isMute") == 1;
		isOpenFateGear = SaveData.getInt ("isOpenFateGear") == 1;
		bonusDay = SaveData.getStr ("bonusDay");
	}

	public static void save ()
	{
		SaveData.setStr ("money", money.ToString (CultureInfo.InvariantCulture));
		SaveData.setInt ("deadCount", deadCount);
		SaveData.setInt ("winCount", winCount);
		SaveData.setInt ("maxDays", maxDays);
		SaveData.setInt ("minDaysBeat", minDaysBeat);
		SaveData.setInt ("combo100ModeMaxCount", combo100ModeMaxCount);
		SaveData.setInt ("hasIAP", hasIAP ? 1 : 0);
		SaveData.setInt ("isMute", isMute ? 1 : 0);
		SaveData.setInt ("isOpenFateGear", isOpenFateGear ? 1 : 0);
		SaveData.setStr ("bonusDay", bonusDay);
		SaveData.save ();
	}
}
