using System;
using UnityEngine;

/// <summary>
/// The start: loads the level and plays it on the pad input read from stdin, a line a step, until
/// the input ends or Escape quits.
/// </summary>
public static class Program
{
	static void Main()
	{
		Level level = new Level();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			level.Play(line);
		if (Engine.quit)
			Console.WriteLine("quit");
	}
}
