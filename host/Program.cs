using System;
using UnityEngine;

// The start: what the engine's player does. It registers every scene, builds build index 0 (the splash)
// and runs the frames, reading the typed commands (wait, click, key, screen, quit) one a line.
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.RegisterAll();
		EngineHost.Boot();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Commands.Run(line))
				break;
		}
	}
}
