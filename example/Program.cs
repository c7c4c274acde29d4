/*
 * The start: does the engine host's part. It registers the scenes, opens the first one, steps the
 * frame loop and feeds the touches typed on standard input:
 *   tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | quit
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("TownGlobalStart");
		EngineHost.Advance(5f);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			float[] n = Array.ConvertAll(words, word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f);
			switch (words[0])
			{
				case "tap" when n.Length > 2: EngineHost.Tap(new Vector2(n[1], n[2])); EngineHost.Advance(1f); break;
				case "drag" when n.Length > 4: EngineHost.Drag(new Vector2(n[1], n[2]), new Vector2(n[3], n[4])); EngineHost.Advance(1f); break;
				case "wait" when n.Length > 1: EngineHost.Advance(n[1]); break;
				case "quit": Application.Quit(); return;
				default: Console.WriteLine("commands: tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | quit"); break;
			}
		}
		Application.Quit();
	}
}
