// The start: does the Unity player's part. It loads level 0, runs frames on a fixed step of game
// time and turns each line of standard input into what the player does, followed by a frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

UnityPlayer.buildLevel = level =>
{
	Console.WriteLine("== Level " + level + " loaded");
	Levels.Build(level);
};
UnityPlayer.LoadLevel(0);
UnityPlayer.Frame();
string line;
while (!UnityPlayer.quit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
	GameObject Named(string name) => UnityPlayer.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
	string rest = line.Trim().Substring(words[0].Length).Trim();
	int frames = 1;
	try
	{
		switch (words[0])
		{
			case "key":
				UnityPlayer.keys.Add(Enum.Parse<KeyCode>(words[1]));
				break;
			case "move":
				Named(words[1]).transform.position = new Vector3(Number(2), Number(3), Number(4));
				break;
			case "enter":
				UnityPlayer.Enter(GameObject.Find("Player").collider, Named(rest));
				break;
			case "wait":
				frames = (int)Math.Round(Number(1) / UnityPlayer.deltaTime);
				break;
			case "show":
				GameObject shown = Named(rest);
				Console.WriteLine(shown.name + ": " + (shown.activeInHierarchy ? "active" : "hidden") + ", position " + shown.transform.position
					+ ", rotation " + shown.transform.eulerAngles + string.Concat(UnityPlayer.objects.Where(o => o.transform.parent == shown.transform).Select(o => ", child " + o.name)));
				break;
			case "load":
				// The race's own menu is not among these scripts: this leaves the race as it would.
				Application.LoadLevel(int.Parse(words[1]));
				break;
			default:
				UnityPlayer.Send(words[0], words.Length > 1 ? int.Parse(words[1]) : null);
				break;
		}
	}
	catch (Exception e)
	{
		Console.WriteLine("?? " + (e.InnerException ?? e).Message);
	}
	int level = UnityPlayer.loadedLevel;
	for (int i = 0; i < frames && !UnityPlayer.quit; i++) UnityPlayer.Frame();
	// A level loaded at the end of the last frame starts before the next line is read.
	if (UnityPlayer.loadedLevel != level && !UnityPlayer.quit) UnityPlayer.Frame();
	UnityPlayer.ReleaseKeys();
}
