// Starts the game: builds the scene, runs its frames, reads one command a line from standard
// input and prints the screen after each.
using System;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Scene scene = Scene.build ();
		Host.run (1);
		Console.WriteLine (scene.screen ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			if (line.Trim () == "quit") {
				break;
			}
			bool known = false;
			try {
				known = scene.command (line);
			} catch (Exception e) {
				// As in the engine, an exception in a handler is logged and the game goes on.
				Debug.LogError (e.Message);
			}
			if (!known) {
				Console.WriteLine ("commands:\n" + Scene.commands);
				continue;
			}
			Host.run (1);
			Console.WriteLine (scene.screen ());
		}
		Host.quit ();
	}
}
