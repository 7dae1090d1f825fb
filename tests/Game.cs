using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the example player, driven by its commands as a player drives it; keeps what the
/// run prints and fails on any exception that a script throws.
/// </summary>
public sealed class Game
{
	readonly Host host;
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();

	public Game(params string[] commands)
	{
		Console.SetOut(output);
		Console.SetError(errors);
		MainScript.InterstitialRequested = false;
		host = new Host();
		Run(commands);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			host.Execute(command);
			Assert.Equal("", errors.ToString());
		}
		return output.ToString().Substring(start);
	}

	/// <summary>Clicks the nth button of the last GUI pass drawn with the named style.</summary>
	public string Click(string style, int nth = 0)
	{
		List<GuiItem> buttons = Host.Buttons;
		for (int i = 0; i < buttons.Count; i++)
			if (buttons[i].Name == style && nth-- == 0)
				return Run("click " + i);
		throw new ArgumentException("no button " + style);
	}

	public bool Drawn(string name) => Engine.Gui.Exists(item => item.Name == name);

	public static T Get<T>(string objectName) where T : Component => GameObject.Find(objectName).GetComponent<T>();

	public static void TimeZone(string id)
	{
		Environment.SetEnvironmentVariable("TZ", id);
		TimeZoneInfo.ClearCachedData();
	}
}
