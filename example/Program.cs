// The host's part of a run: registers the scenes, loads scene 0 and plays frames in step with the clock
// for the game time given (seconds, default 30) or until the game quits, then quits so the data is saved.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
		const float dt = 1f / 60f;
		Scenes.Register();
		Host.LoadScene(0);
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 1; frame * dt <= seconds + 1E-4f && !Host.IsQuit; frame++)
		{
			Host.Frame(dt);
			int ahead = (int)(frame * dt * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		Application.Quit();
		Console.WriteLine("Ended in scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " after " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
	}
}
