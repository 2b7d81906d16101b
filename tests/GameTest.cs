using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BlueSkies;
using Sce.PlayStation.Core.Environment;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as its Main does, fed lines of the stand-in's input, and leaves /Documents as it found it.
public class GameTest : IDisposable
{
	/// <summary>
	/// Both the method lookups and the static-field snapshot use these flags.
	/// </summary>
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;
	static MethodInfo init = typeof(BlueSkiesGame).GetMethod("Init", Private);
	static MethodInfo update = typeof(BlueSkiesGame).GetMethod("Update", Private);
	static MethodInfo render = typeof(BlueSkiesGame).GetMethod("Render", Private);

	protected const string SaveFile = "/Documents/Game.sav";
	protected const string OptionsFile = "/Documents/BlueSkiesOptions4.dat";
	Dictionary<string, byte[]> documents = new Dictionary<string, byte[]>();
	/// <summary>
	/// Field values that the static constructor captures and Start writes back before each Init.
	/// </summary>
	static Dictionary<FieldInfo, object> fresh = new Dictionary<FieldInfo, object>();

	// The game's statics as a new process has them
	static GameTest()
	{
		foreach (FieldInfo field in typeof(BlueSkiesGame).GetFields(Private | BindingFlags.Public))
		{
			object value = field.GetValue(null);
			// Const fields are skipped because SetValue on a literal throws. Arrays are cloned so
			// that a test that changes an element cannot change the snapshot.
			if (!field.IsLiteral)
				fresh[field] = value is Array ? ((Array)value).Clone() : value;
		}
	}

	public GameTest()
	{
		// Existing files are held in memory and deleted so each test starts with an empty
		// /Documents. Dispose then removes whatever the test wrote and puts these files back.
		foreach (string file in Directory.GetFiles("/Documents"))
		{
			documents[file] = File.ReadAllBytes(file);
			File.Delete(file);
		}
	}

	public void Dispose()
	{
		foreach (string file in Directory.GetFiles("/Documents"))
			File.Delete(file);
		foreach (KeyValuePair<string, byte[]> file in documents)
			File.WriteAllBytes(file.Key, file.Value);
	}

	// The game started the way the README starts it; returns what its `screen` lines printed
	protected static string Run(string script)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "BlueSkies.dll"));
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		using (Process game = Process.Start(start))
		{
			// The appended quit makes the game exit even if the script never says so. Closing the
			// input ends it as well.
			game.StandardInput.Write(script + "\nquit\n");
			game.StandardInput.Close();
			// Output is read to the end before waiting, so a full output pipe cannot stall the
			// game.
			string output = game.StandardOutput.ReadToEnd();
			game.WaitForExit();
			return output;
		}
	}

	// In this process, as if it were new: the game's own Init, then its splash screen's frames up to the title menu
	protected void Start()
	{
		// The previous run's player is disposed before the reset below drops the reference to it.
		if (BlueSkiesGame.bgm != null)
			BlueSkiesGame.bgmPlayer.Dispose();
		foreach (KeyValuePair<FieldInfo, object> field in fresh)
			field.Key.SetValue(null, field.Value is Array ? ((Array)field.Value).Clone() : field.Value);
		init.Invoke(null, null);
		// A fixed seed set after Init, so the run's random values repeat from test to test.
		BlueSkiesGame.randNum = new Random(1);
		Play("release Left Up Right Down Square Cross Circle Triangle L R Start Select\nstick 0 0 0 0\ntilt 0 0 0\nwait 40\nscreen");
	}

	// The frames that the lines ask for, each as Main's loop runs one; returns what `screen` printed
	protected static string Play(string script)
	{
		// A line must be single-spaced for its tap or wait to be counted. "tap 5 5\nscreen" gives
		// 1 + 3 = 4 frames. The extra frame reads the appended "wait 1"; without it the end of
		// input would exit the process.
		int frames = 1;
		foreach (string line in script.Split('\n'))
		{
			string[] w = line.Split(' ');
			if (w[0] == "tap")
				frames += 3;
			if (w[0] == "wait")
				frames += int.Parse(w[1]);
		}

		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetIn(new StringReader(script + "\nwait 1\n"));
		Console.SetOut(output);
		try
		{
			for (int i = 0; i < frames; i++)
			{
				SystemEvents.CheckEvents();
				BlueSkiesGame.dTime = 1 / 60.0f;
				update.Invoke(null, new object[] { BlueSkiesGame.dTime });
				render.Invoke(null, new object[] { BlueSkiesGame.dTime });
			}
		}
		finally
		{
			// Restored even when Update or Render throws.
			Console.SetOut(stdout);
		}
		return output.ToString();
	}

	// The screen after the draws, as `screen` prints it
	protected static string Drawn(Action draws)
	{
		SampleDraw.graphics.Clear();
		draws();
		SampleDraw.graphics.SwapBuffers();
		// A screen line is read before that frame's Update and Render, so it shows these draws.
		// The text after "frame " still begins with the frame number.
		return Play("screen").Split("frame ")[1];
	}

	// The last `screen` in the output
	protected static string Last(string output)
	{
		// Throws if the output holds no screen.
		return output.Substring(output.LastIndexOf("frame "));
	}

	// A saved game at the chapter after `level`, written by the game itself
	protected static void SaveGame(string file, int level, int enemies, int cash, int lives)
	{
		BlueSkiesGame.MyShip = new Craft();
		BlueSkiesGame.SoundVolume = 1;
		BlueSkiesGame.MusicVolume = 0.5f;
		BlueSkiesGame.CurrentLevel = level;
		BlueSkiesGame.NumEnemiesLeft = enemies;
		BlueSkiesGame.PlayerAvatar = 2;
		BlueSkiesGame.MyShip.Cash = cash;
		BlueSkiesGame.MyShip.LivesLeft = lives;
		BlueSkiesGame.MyShip.MaxLives = lives;
		BlueSkiesGame.ItemPrices[8] = 5000;
		BlueSkiesGame.ArcadeLevel = 0;
		BlueSkiesGame.SaveGame(file);
	}
}
