/*
 * Tracks achievement progress in a Hashtable that Start loads from the JSON text resource named by
 * ACHI_INFO. Each entry is keyed by achievement id and holds cur, target, gs_id and a gs_diff
 * flag. The tier methods unlock or add progress through unlockAchievement and reportProgess. These
 * update the entry, set gs_diff to 1, and clear it only when Social confirms the report. After a
 * successful login, syncToCloud resends every entry still flagged.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using UnityEngine.SocialPlatforms.GameCenter;

public class AchievementMgr : MonoBehaviour {
	public delegate void LoginSuccess();
	public LoginSuccess loginSuccess;
	
	private Hashtable achiData;
	
	public const string ACHI_INFO = "achievement";
	
	private bool isLogin = false;
	
	private static AchievementMgr _instance;
	
	/// <summary>
	/// On first access with none assigned, a new GameObject carrying this component is created and
	/// kept.
	/// </summary>
	public static AchievementMgr instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GameObject("AchievementMgr").AddComponent<AchievementMgr>();
			}
			return _instance;
		}
	}
	
	public Hashtable dumpData()
	{
		return this.achiData;
	}
	
	void Start () {	
		DontDestroyOnLoad(this);
		//check data	
		initAchiData();	
	}
	
	void OnDestroy(){

	}
	
	//初始化
	public void init()
	{
		Debug.Log("achievement init");
	}
	
    public void login(bool isForceLogin = false)
    {
        // Only a successful authentication sets isLogin, resends flagged progress, then raises
        // loginSuccess; a failure leaves state untouched and fires nothing.
        Social.localUser.Authenticate (success => {
            if (success) {
                isLogin = true;
                syncToCloud ();
                if (loginSuccess != null) {
                    loginSuccess ();
                }
            }
        });
    }
	
	public bool getIsLogin()
	{
		return isLogin;
	}
	
	public bool isGameCircle()
	{
		return false;
	}
	
	public void showAchievementsUI()
	{
		// When not logged in this starts authentication instead; login itself does not open the UI
		// afterwards.
		if(isLogin)
        {
            Social.ShowAchievementsUI();
        }else{
			login(true);
		}
	}
	
	public void showLeaderboardUI()
	{
		if(isLogin)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			login(true);
		}
	}
	
	public void reportScore(long score)
	{
		reportScore("clearcan_endless", score);
	}
	
	public void reportLv(long num)
	{
		reportScore("clearcan_lv", num);
	}
	
	public void reportScore(string leaderboardID, long score)
	{
		Social.ReportScore(score, leaderboardID, success =>
		{
			Debug.Log(leaderboardID + " submit: " + success);     
		});
	}
	
	public void dumpLeaderboardData()
	{
        
        Social.LoadScores("YOUR_LEADERBOARD_ID", scores => {
            if(scores.Length > 0)
            {
                Debug.Log("Got " + scores.Length + " scores");
                string leaderboardLog = "Leaderboard:\n";
                foreach(IScore score in scores)
                {
                    leaderboardLog += "\t" + score.userID + " " +  score.formattedValue + " " + score.date + "\n";

                }
                Debug.Log(leaderboardLog);
            }
        });
	}
	
	public void logout()
	{
		isLogin = false;
	}
	
	//设置成达成
	public void unlockAchievement(string achi_id)
	{
		// Unlocking forces cur to target and reports 100 percent; the callback holds this same
		// entry, so only a confirmed report clears its gs_diff.
		Hashtable hash_node = achiData[achi_id] as Hashtable;
		hash_node["cur"] = hash_node["target"];
		string gs_id = (string)hash_node["gs_id"];
		hash_node["gs_diff"] = 1;
		
		Social.ReportProgress (gs_id, 100.0, success => {
			if(success)
			{
				Debug.Log("report achievement success");
				hash_node["gs_diff"] = 0;
			}
		});
	}
	
	//上报成就，isAdd意味着之前未上报
	public void reportProgess(string achi_id, int count, bool isAdd = true)
	{
		string gs_id;
		Hashtable hash_node = achiData[achi_id] as Hashtable;
		int cur = int.Parse(hash_node["cur"].ToString());
			int lastCurCount;
		// With isAdd false the stored cur is resent unchanged and count is ignored, which is how
		// syncToCloud retries.
		if(isAdd)
		{
			lastCurCount = cur + count;
		}
		else
		{
			lastCurCount = cur;
		}
		
		hash_node["cur"] = lastCurCount;
		int target = int.Parse(hash_node["target"].ToString());
		// Integer percent of target, truncated: cur 3 plus count 2 against target 10 gives 50, and
		// 1 of 3 gives 33.
		int num = lastCurCount * 100 / target;
		gs_id = (string)hash_node["gs_id"];
		hash_node["gs_diff"] = 1;

		Social.ReportProgress (gs_id, num, success => {
			if(success)
			{
				hash_node["gs_diff"] = 0;
			}
		});
	}
	
	public void loadAllAchi()
	{
        
	}
	
	//全是同步到云端去
	private void syncToCloud()
	{
		Debug.Log("sync all of different to cloud.");
		
		Hashtable node;
		int gs_diff;
		int gc_diff;
		// Each entry must hold numeric gs_diff and gc_diff or parsing throws; reportProgess
		// changes only the inner entry, not achiData, so enumerating its keys stays valid.
		foreach(string key in achiData.Keys)
		{
			node = achiData[key] as Hashtable;	
			gs_diff = int.Parse(node["gs_diff"].ToString());
			gc_diff = int.Parse(node["gc_diff"].ToString());
			if(gs_diff == 1)
			{
				Debug.Log("key" + key);
				reportProgess(key, int.Parse(node["cur"].ToString()), false);
			}
		}
	}
	
	private void reportCallBack(bool success)
	{
		
	}
	
	//上报总游戏时间
	public void totalTimeReport(int count)
	{
		Hashtable node;
		int target;
		// Expects entries ttime1 to ttime10; every tier whose target is at or below count is
		// unlocked and reported again, even if already unlocked.
		for(int i = 1; i < 11; i++)
		{
			node = achiData["ttime" + i] as Hashtable;
			target = int.Parse(node["target"].ToString());
			if(count >= target)
			{
				unlockAchievement("ttime" + i);
			}
		}
	}
	
	public void clearCountReport(int count)
	{
		for(int i = 1; i < 11; i++)
		{
			// Adds the same count to all ten ccount entries, so each tier's cur grows equally
			// toward its own target.
			reportProgess("ccount" + i, count);
		}	
	}
	
	public void maxScore(int score)
	{
		Hashtable node;
		int target;
		for(int i = 1; i < 11; i++)
		{
			node = achiData["score" + i] as Hashtable;
			target = int.Parse(node["target"].ToString());
			if(score >= target)
			{
				unlockAchievement("score" + i);
			}
		}	
	}
	
	public void maxCombo(int comboValue)
	{
		Hashtable node;
		int target;
		for(int i = 1; i < 6; i++)
		{
			node = achiData["combo" + i] as Hashtable;
			target = int.Parse(node["target"].ToString());
			if(comboValue >= target)
			{
				unlockAchievement("combo" + i);
			}
		}
	}
	
	public void maxLv(int lv)
	{
		Hashtable node;
		int target;
		for(int i = 1; i < 11; i++)
		{
			node = achiData["lv" + i] as Hashtable;
			target = int.Parse(node["target"].ToString());
			if(lv >= target)
			{
				unlockAchievement("lv" + i);
			}
		}
	}
	
	private void initAchiData()
	{
		Hashtable ijson = Resources.Load<TextAsset>(ACHI_INFO).text.hashtableFromJson();

		// A decode that is not a JSON object, or is empty, leaves an empty table, so later id
		// lookups find no entry.
		if(ijson == null || ijson.Count <= 0)
			this.achiData = new Hashtable();
		else
			this.achiData = ijson;
	}
}
