using System;
using System.IO;
using UnityEngine;

// The start: opens the menu, then one command per line from standard input, the screen after each.
static class Program
{
	static void Main()
	{
		Host.Start(Path.Combine(Directory.GetCurrentDirectory(), "player.prefs"));
		bool quit = false;
		Application.quitting += delegate { quit = true; };
		Console.Write(Host.Screen());
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Console.Write(Host.Do(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
		}
	}
}
