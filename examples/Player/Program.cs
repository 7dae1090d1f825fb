using System;
using UnityEngine;

/// <summary>Plays the engine player's part: loads a scene (Main unless named) and runs commands from standard input.</summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = new Host();
		host.Execute("load " + (args.Length > 0 ? args[0] : "Main"));
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
			host.Execute(line);
	}
}
