using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

// Each test starts as a new install would: an empty save in a temporary folder, no scene, no run.
static class Fresh
{
	[ModuleInitializer]
	internal static void init ()
	{
		Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", Path.Combine (Path.GetTempPath (), "card-survival-tests-" + Guid.NewGuid ().ToString ("N")));
	}

	public static void start ()
	{
		Host.reset ();
		SaveData.init ();
		SaveData.clear ();
		File.Delete (Path.Combine (Application.persistentDataPath, "es2.json"));
		typeof (FateGearData).GetField ("_fateData", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		PlayerData.instance = null;
		GData.load ();
		GData.gameMode = UIGameMain.eGameMode.normal;
	}

	// A run that draws only the given card.
	public static PlayerData run (UIGameMain.eGameMode mode, int card)
	{
		PlayerData p = new PlayerData (mode);
		p.weights = new int[12];
		p.weights [card] = 1;
		return p;
	}
}

// A test through the example's scene: built once for the test and run for a second, as at a start.
public abstract class SceneTest
{
	protected Scene s;

	protected SceneTest ()
	{
		Fresh.start ();
		restart ();
	}

	protected void restart ()
	{
		Host.reset ();
		s = Scene.build ();
		Host.run (1);
	}

	protected PlayerData pd {
		get { return PlayerData.instance; }
	}

	// Each typed command, then a second of frames.
	protected void cmd (params string[] lines)
	{
		foreach (string line in lines) {
			Xunit.Assert.True (s.command (line), line);
			Host.run (1);
		}
	}

	// The text of the newest alert, or null.
	protected string alert ()
	{
		Transform l = s.alertLayer;
		return l.childCount == 0 ? null : text (l.GetChild (l.childCount - 1), "content/info");
	}

	protected static string text (Transform t, string path)
	{
		return t.FindChild (path).GetComponent<UnityEngine.UI.Text> ().text;
	}

	protected bool shown (string panel)
	{
		return s.ui.transform.FindChild (panel).gameObject.activeSelf;
	}

	// The run in play draws only this card.
	protected void only (int card)
	{
		pd.weights = new int[12];
		pd.weights [card] = 1;
	}
}
