using System;

/// <summary>
/// Starts the game at scene 0 and plays the commands typed on standard input.
/// </summary>
public static class Program {
	public static void Main () {
		Game.Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Game.Execute(line);
		}
	}
}
