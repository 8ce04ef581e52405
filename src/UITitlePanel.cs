using UnityEngine;

public class UITitlePanel : MonoBehaviour, I_UIPanel
{
	void I_UIPanel.open ()
	{
		gameObject.SetActive (true);
	}

	void I_UIPanel.close ()
	{
		gameObject.SetActive (false);
	}

	void I_UIPanel.initData ()
	{
	}

	GameObject I_UIPanel.content {
		get { return gameObject; }
	}

	// The scene keeps one alert layer above all panels.
	public void alert (string info)
	{
		UIMgr.instance.gameMain.alert (info);
	}

	// The sound button: off when it is on, on when it is off; the choice is saved.
	public void toggleSound ()
	{
		GData.isMute = !SoundMgr.instance.isMute ();
		SoundMgr.instance.mute (GData.isMute);
		GData.save ();
	}

	// The saved run of this mode when it is alive, else a new run.
	public void startGame (int mode)
	{
		GData.gameMode = (UIGameMain.eGameMode)mode;
		PlayerData saved = PlayerData.load ();
		if (saved != null && saved.mode == GData.gameMode && !saved.isDie) {
			PlayerData.instance = saved;
		} else {
			PlayerData.instance = new PlayerData (GData.gameMode);
		}
		UIMgr.instance.showPanel ("gameMain");
	}
}
