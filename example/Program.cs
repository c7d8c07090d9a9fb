using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads the first one (the argument, "Splash" by default) and
/// runs typed commands from standard input until it ends.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Splash");
		Console.WriteLine(Commands.help);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			// A script's exception is reported and the game goes on, as the engine would.
			try {
				Commands.Execute(line);
			}
			catch (Exception ex) {
				Console.WriteLine("Error: " + ex);
			}
		}
	}
}
