// The start, in Unity's place: builds the scene that the game expects and drives the engine
// stand-in's player loop from commands typed one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int i = Array.IndexOf(args, "--screen");
		if (i >= 0 && i + 1 < args.Length)
		{
			string[] size = args[i + 1].Split('x');
			Screen.width = int.Parse(size[0]);
			Screen.height = int.Parse(size[1]);
		}
		Scene scene = Scene.Build();

		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] cmd = line.Trim().Split(' ', 2);
			if (cmd.Length < 2)
				Console.WriteLine("commands: wait S, tap NAME, swipe left, swipe right, show NAME");
			else if (cmd[0] == "wait")
				PlayerLoop.Run(float.Parse(cmd[1], CultureInfo.InvariantCulture));
			else if (cmd[0] == "tap" && !Scene.Tap(cmd[1]))
				Console.WriteLine(cmd[1] + " is not on screen");
			else if (cmd[0] == "swipe")
				Scene.Swipe(cmd[1] == "left");
			else if (cmd[0] == "show")
				Console.WriteLine(Scene.Show(cmd[1]));
			Console.WriteLine(scene.Status());
		}
	}
}
