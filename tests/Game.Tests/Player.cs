using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A start host on an empty PlayerPrefs store in memory, with its printed lines kept.</summary>
public class Player
{
	public readonly List<string> Log = new List<string>();
	public readonly Host Host;

	public Player(string scene)
	{
		PlayerPrefs.InMemory();
		Host = new Host(Log.Add);
		if (scene != null) Host.Start(scene);
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines) Host.Run(line);
	}

	public string Screen() { return string.Join("\n", Host.Screen()); }

	/// <summary>The rect of the first printed screen line that contains the text.</summary>
	public Rect Find(string text)
	{
		foreach (GUIRecord r in GUI.LastFrame)
			if (r.text == text) return r.rect;
		throw new KeyNotFoundException(text + " is not on the screen:\n" + Screen());
	}

	public void Click(string text)
	{
		Rect r = Find(text);
		Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", r.x + r.width / 2, r.y + r.height / 2));
	}
}
