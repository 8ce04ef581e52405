// Stand-in for Easy Save 2: keeps values by key in one JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	static string path {
		get { return Path.Combine (Application.persistentDataPath, "es2.json"); }
	}

	static Dictionary<string, JsonElement> read ()
	{
		return File.Exists (path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (path)) : new Dictionary<string, JsonElement> ();
	}

	public static void Save<T> (T value, string key)
	{
		Dictionary<string, JsonElement> d = read ();
		d [key] = JsonSerializer.SerializeToElement (value);
		File.WriteAllText (path, JsonSerializer.Serialize (d));
	}

	public static T Load<T> (string key)
	{
		return read () [key].Deserialize<T> ();
	}

	public static bool Exists (string key)
	{
		return read ().ContainsKey (key);
	}
}
