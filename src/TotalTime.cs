/*
 * Accumulates play time in whole seconds and stores it under "ttime" with ES2. pastTime marks the
 * start of the current running stretch. Start loads and extends the stored total; each pause or
 * quit adds the stretch and saves; resume starts a new stretch.
 */
using UnityEngine;

public class TotalTime : MonoBehaviour
{
	int totalTime;
	int pastTime;
	public static TotalTime instance;

	public TotalTime ()
	{
	}

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad (gameObject);
		instance.initTime ();
	}

	void Update ()
	{
		
	}

	void OnApplicationPause (bool isPause)
	{
		if (isPause) {
			// Each stretch is cut to whole seconds, so fractions are lost on every pause.
			totalTime += (int)(Time.realtimeSinceStartup - pastTime);
			// Also saves game data on each pause.
			GData.save ();
			ES2.Save<int> (totalTime, "ttime");
			Debug.LogError ("game pause: " + totalTime);
		} else {
			pastTime = (int)Time.realtimeSinceStartup;
		}
	}

	void OnApplicationQuit ()
	{
		totalTime += (int)(Time.realtimeSinceStartup - pastTime);
		GData.save ();
		ES2.Save<int> (totalTime, "ttime");
		Debug.LogError ("game quit: " + totalTime);
	}


	public void initTime ()
	{
		updateTime ();

		GameObject btn = GameObject.Find ("showTxt");
		if (btn != null) {
		}
	}

	public void updateTime ()
	{
		if (ES2.Exists ("ttime")) {
			totalTime = ES2.Load<int> ("ttime");
		} else {
			totalTime = 0;
		}
		// At startup pastTime is 0, so time since launch is added to the stored total.
		totalTime += (int)(Time.realtimeSinceStartup - pastTime);
		pastTime = (int)Time.realtimeSinceStartup;

		ES2.Save<int> (totalTime, "ttime");
	}

	public string time {
		get {
			return getTime (totalTime);
		}
	}
	//	解决隔一会就要运算getTime问题 把总秒数返回给外面做判断
	public int secondTime {
		get {
			return totalTime;
		}
	}


	private string getTime (int valueSec, bool isShowSec = true)
	{
		// For example, 3725 seconds gives 01:02:05. Totals of 100 hours or more show more hour
		// digits.
		int Hours = (int)(valueSec / (3600.0f));
		int Minutes = (valueSec % 3600) / 60;
		int Seconds = (valueSec % 60);
		if (isShowSec) {
			return Hours.ToString ("00") + ":" + Minutes.ToString ("00") + ":" + Seconds.ToString ("00");
		} else {
			return Hours.ToString ("00") + ":" + Minutes.ToString ("00");
		}
	}

	private void scheduleLocalNotification ()
	{
		
	}
}
