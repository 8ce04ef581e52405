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
