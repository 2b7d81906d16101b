// Stands in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Input. The touch screen, buttons,
// sticks and accelerometer are fed by lines on standard input (see SystemEvents); every GetData call
// within one frame returns the same state.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1, Up = 2, Right = 4, Down = 8, Square = 16, Cross = 32, Circle = 64, Triangle = 128,
		L = 256, R = 512, Start = 1024, Select = 2048
	}

	public struct GamePadData
	{
		public GamePadButtons Buttons;
		public GamePadButtons ButtonsUp;
		public float AnalogLeftX;
		public float AnalogLeftY;
		public float AnalogRightX;
		public float AnalogRightY;
	}

	public static class GamePad
	{
		public static GamePadData GetData(int deviceIndex)
		{
			return Device.Pad;
		}
	}

	public enum TouchStatus { None, Down, Up, Move }

	// X and Y run from -0.5 to 0.5 across the screen.
	public struct TouchData
	{
		public float X;
		public float Y;
		public TouchStatus Status;
	}

	public static class Touch
	{
		public static List<TouchData> GetData(int deviceIndex)
		{
			return Device.Touches;
		}
	}

	public struct MotionData
	{
		public Vector3 Acceleration;
	}

	public static class Motion
	{
		public static MotionData GetData(int deviceIndex)
		{
			return Device.Motion;
		}
	}
}
