// The start: the host's part for one scene, the probe computer (S1E4_probe_comp). Arguments N=V set
// quest variable N before the scene starts (a saved game's state); every other argument is a button
// clicked through its buttonHandler, followed by about two seconds of frames.
using System;
using UnityEngine;

class Program
{
	static GameObject child(GameObject parent, string name)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent.transform;
		return o;
	}

	static void Main(string[] args)
	{
		// Engine is added first: its Awake adds the services, loads the quest rules and the stored
		// options, so all of that is in place before the interface and the scene exist.
		new GameObject("Main Camera").AddComponent<Camera>();
		engine game = new GameObject("engine").AddComponent<engine>();
		new GameObject("interface").AddComponent<game_interface>();

		GameObject scene = new GameObject("S1E4_probe_comp_scene");
		GameObject controls = child(scene, "controls");
		for (int i = 1; i <= 6; i++)
		{
			// Each button's name and buttonType are the same string, so a click by name passes
			// that string to the scene script's checkButton, which the handler finds on the scene
			// object above it.
			child(controls, "S1E4_probe_comp_control_0" + i).AddComponent<buttonHandler>().buttonType = "S1E4_probe_comp_control_0" + i;
		}
		GameObject pb = child(scene, "pb");
		for (int i = 0; i < 10; i++)
		{
			child(pb, "bar");
		}
		// Every object is built before the scene script is added below, so its setup can find
		// them.
		foreach (string terminal in new[] { "init_terminal_string_info", "protocol10_info" })
		{
			GameObject line = child(scene, terminal);
			line.AddComponent<TextMesh>();
			line.AddComponent<terminal_cursor>();
		}
		TextMesh chargeLine = child(scene, "S1E4_probe_comp_second_line").AddComponent<TextMesh>();
		TextMesh terminalLine = GameObject.Find("init_terminal_string_info").GetComponent<TextMesh>();

		foreach (string arg in args)
		{
			// An argument such as "12=3" sets variable 12 to 3; one with more than one '=' is
			// neither set here nor clicked later.
			string[] setting = arg.Split('=');
			if (setting.Length == 2)
			{
				game.globalQuestVariables[int.Parse(setting[0])] = int.Parse(setting[1]);
			}
		}
		// The copy is taken after the saved state is applied, so only changes made by the scene
		// and the clicks are reported.
		int[] before = (int[])game.globalQuestVariables.Clone();

		scene.AddComponent<S1E4_probe_comp>();
		PlayerLoop.frame();
		Console.WriteLine("charge line: " + chargeLine.text);

		foreach (string arg in args)
		{
			if (arg.Contains('='))
			{
				continue;
			}
			Console.WriteLine("click " + arg);
			// Find only matches active objects, so a name that is absent or inactive gives null.
			PlayerLoop.click(GameObject.Find(arg));
			PlayerLoop.run(2);
			Console.WriteLine("  terminal line: " + terminalLine.text);
			Console.WriteLine("  charge line: " + chargeLine.text);
		}

		Console.WriteLine("quest variables changed:");
		for (int i = 0; i < before.Length; i++)
		{
			if (before[i] != game.globalQuestVariables[i])
			{
				Console.WriteLine("  " + i + ": " + before[i] + " -> " + game.globalQuestVariables[i]);
			}
		}
	}
}
