/*
 * Keeps the levels of six fate gears, bought with GData.money, and turns each level into a value
 * that PlayerData adds when a run starts. One shared instance is made and loaded from SaveData on
 * first use. Each lvUp method checks the price, raises its level, writes all six levels to
 * SaveData and then takes the price off through GData.addMoney.
 */
using System;
using System.Collections;

/// <summary>
/// The six fate gears bought with fate sand; each level raises a value that new runs start with.
/// </summary>
public class FateGearData
{
	static FateGearData _fateData;

	public static FateGearData fateData {
		get {
			if (_fateData == null) {
				_fateData = new FateGearData ();
				_fateData.load ();
			}
			return _fateData;
		}
	}

	/// <summary>
	/// Value tables indexed by level; levels run from 0 to 5, one less than the table length.
	/// </summary>
	public int[] SSRAry = { 0, 1, 2, 3, 4, 5 };
	public int[] earnAry = { 10, 12, 14, 16, 18, 20 };
	public int[] foodAry = { 0, 2, 4, 6, 8, 10 };
	public int[] waterAry = { 0, 2, 4, 6, 8, 10 };
	public int[] medicAry = { 0, 1, 2, 3, 4, 5 };
	public int[] dailyAry = { 0, 2, 4, 6, 8, 10 };

	// [lv + 1] is the price of the next level.
	public int[] SSRMoneyAry = { 0, 10, 20, 40, 80, 160 };
	public int[] earnMoneyAry = { 0, 10, 20, 40, 80, 160 };
	public int[] foodMoneyAry = { 0, 10, 20, 40, 80, 160 };
	public int[] waterMoneyAry = { 0, 10, 20, 40, 80, 160 };
	public int[] medicMoneyAry = { 0, 10, 20, 40, 80, 160 };
	public int[] dailyMoneyAry = { 0, 10, 20, 40, 80, 160 };

	public int SSRLv, earnMoneyLv, foodLv, waterLv, medicLv, dailyBonusLv;

	public int ssr { get { return SSRAry [SSRLv]; } }

	public int earnMoney { get { return earnAry [earnMoneyLv]; } }

	public int food { get { return foodAry [foodLv]; } }

	public int water { get { return waterAry [waterLv]; } }

	public int medic { get { return medicAry [medicLv]; } }

	public int daily { get { return dailyAry [dailyBonusLv]; } }

	public bool lvUpSSR () { return lvUp (ref SSRLv, SSRMoneyAry); }

	public bool lvUpEarn () { return lvUp (ref earnMoneyLv, earnMoneyAry); }

	public bool lvUpFood () { return lvUp (ref foodLv, foodMoneyAry); }

	public bool lvUpWater () { return lvUp (ref waterLv, waterMoneyAry); }

	public bool lvUpMedic () { return lvUp (ref medicLv, medicMoneyAry); }

	public bool lvUpDaily () { return lvUp (ref dailyBonusLv, dailyMoneyAry); }

	/// <summary>
	/// Example: at level 0 the price is moneyAry [1] = 10; with 10 or more fate sand the level
	/// becomes 1 and 10 is taken. At level 5 it refuses, whatever the money.
	/// </summary>
	bool lvUp (ref int lv, int[] moneyAry)
	{
		if (lv >= moneyAry.Length - 1 || GData.money < moneyAry [lv + 1]) {
			return false;
		}
		lv++;
		// addMoney saves the levels with the fate sand.
		SaveData.setList ("fateGear", new ArrayList { SSRLv, earnMoneyLv, foodLv, waterLv, medicLv, dailyBonusLv });
		GData.addMoney (-moneyAry [lv]);
		return true;
	}

	/// <summary>
	/// Without a saved list all levels stay 0; a saved list is read in the order lvUp writes it.
	/// </summary>
	void load ()
	{
		ArrayList l = SaveData.getList ("fateGear");
		if (l != null) {
			SSRLv = Convert.ToInt32 (l [0]);
			earnMoneyLv = Convert.ToInt32 (l [1]);
			foodLv = Convert.ToInt32 (l [2]);
			waterLv = Convert.ToInt32 (l [3]);
			medicLv = Convert.ToInt32 (l [4]);
			dailyBonusLv = Convert.ToInt32 (l [5]);
		}
	}
}
