// Stands in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Environment, and the device behind it.
// SystemEvents.CheckEvents, called once a frame, reads the device's input from standard input:
//   tap X Y              a finger at pixel X,Y: down, move and up on three frames
//   press B... / release B...   hold or let go of gamepad buttons (ButtonsUp holds the released ones for a frame)
//   stick LX LY RX RY    the two analog sticks, -1..1, until changed
//   tilt X Y Z           the accelerometer, until changed
//   wait N               let N frames pass
//   screen               print the last frame's draws, the music and the sounds started since the last screen
//   quit                 close the program; the end of the input does the same
// When no frames are pending it blocks for the next line.
using System;
using System.Collections.Generic;
using System.Globalization;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		public static void CheckEvents()
		{
			Device.NextFrame();
		}
	}
}

namespace Sce.PlayStation.Core
{
	internal static class Device
	{
		internal static GamePadData Pad;
		internal static List<TouchData> Touches = new List<TouchData>();
		internal static MotionData Motion;
		internal static List<string> LastFrame = new List<string>();
		internal static List<string> Sounds = new List<string>();
		internal static BgmPlayer Music;

		static int frame;
		static int waitFrames;
		static Queue<TouchData> touchFrames = new Queue<TouchData>();
		static GamePadButtons held;
		static GamePadButtons released;
		static float[] sticks = new float[4];
		static Vector3 tilt;

		internal static string NameOf(string fileName)
		{
			return fileName.StartsWith("/Application/") ? fileName.Substring("/Application/".Length) : fileName;
		}

		internal static void NextFrame()
		{
			while (waitFrames <= 0 && touchFrames.Count == 0)
				Read(Console.ReadLine());

			frame++;
			Touches = new List<TouchData>();
			if (touchFrames.Count > 0)
				Touches.Add(touchFrames.Dequeue());
			else
				waitFrames--;

			Pad = new GamePadData();
			Pad.Buttons = held;
			Pad.ButtonsUp = released;
			Pad.AnalogLeftX = sticks[0];
			Pad.AnalogLeftY = sticks[1];
			Pad.AnalogRightX = sticks[2];
			Pad.AnalogRightY = sticks[3];
			released = 0;
			Motion.Acceleration = tilt;
		}

		static void Read(string line)
		{
			if (line == null)
				System.Environment.Exit(0);
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return;
			try
			{
				switch (w[0])
				{
					case "tap":
						TouchData t = new TouchData();
						t.X = (int.Parse(w[1]) + 0.5f) / 960.0f - 0.5f;
						t.Y = (int.Parse(w[2]) + 0.5f) / 544.0f - 0.5f;
						t.Status = TouchStatus.Down;
						touchFrames.Enqueue(t);
						t.Status = TouchStatus.Move;
						touchFrames.Enqueue(t);
						t.Status = TouchStatus.Up;
						touchFrames.Enqueue(t);
						return;
					case "press":
					case "release":
						GamePadButtons b = 0;
						for (int i = 1; i < w.Length; i++)
							b |= (GamePadButtons)Enum.Parse(typeof(GamePadButtons), w[i]);
						if (w[0] == "press")
							held |= b;
						else
						{
							held &= ~b;
							released |= b;
						}
						return;
					case "stick":
						for (int i = 0; i < 4; i++)
							sticks[i] = float.Parse(w[i + 1], CultureInfo.InvariantCulture);
						return;
					case "tilt":
						tilt = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture),
							float.Parse(w[3], CultureInfo.InvariantCulture));
						return;
					case "wait":
						waitFrames += int.Parse(w[1]);
						return;
					case "screen":
						PrintScreen();
						return;
					case "quit":
						System.Environment.Exit(0);
						return;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
			{
			}
			Console.Error.WriteLine("unknown input line: " + line);
		}

		static void PrintScreen()
		{
			Console.WriteLine("frame " + frame);
			foreach (string draw in LastFrame)
				Console.WriteLine(draw);
			if (Music != null)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "music {0} {1:0.00} {2}", Music.Name, Music.Volume, Music.Playing ? "playing" : "stopped"));
			foreach (string sound in Sounds)
				Console.WriteLine("sound " + sound);
			Sounds.Clear();
		}
	}
}
