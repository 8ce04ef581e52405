using UnityEngine;

/// <summary>
/// The UI root, whose children are the panels (titlePanel, gameMain, gameOverPanel, WinPanel), and
/// the game's start: it loads the saved data, readies the sound and shows the title.
/// </summary>
public class UIMgr : MonoBehaviour
{
	public static UIMgr instance;
	public UIGameMain gameMain;
	public UITitlePanel titlePanel;
	public I_UIPanel curPanel;
	GameObject curObj;

	void Awake ()
	{
		instance = this;
		SaveData.init ();
		GData.load ();
	}

	void Start ()
	{
		SoundMgr.instance.init ();
		SoundMgr.instance.mute (GData.isMute);
		SoundMgr.instance.playBgm ("sfx/bgm", true, 0.8f);
		showPanel ("titlePanel");
	}

	// Hides the panel shown now and shows the child of that name.
	public void showPanel (string name)
	{
		if (curPanel != null) {
			curPanel.close ();
		} else if (curObj != null) {
			curObj.SetActive (false);
		}
		curObj = transform.FindChild (name).gameObject;
		curPanel = curObj.GetComponent<I_UIPanel> ();
		if (curPanel != null) {
			curPanel.initData ();
			curPanel.open ();
		} else {
			curObj.SetActive (true);
		}
	}
}
