// Stands in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Audio. Nothing is heard; the players
// keep their state, and `screen` reports the music and the sound effects started.
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public class Sound
	{
		internal string Name;

		public Sound(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("no such sound", fileName);
			Name = Device.NameOf(fileName);
		}

		public SoundPlayer CreatePlayer()
		{
			return new SoundPlayer(Name);
		}
	}

	public class SoundPlayer
	{
		internal string Name;
		internal bool Playing;
		public float Volume = 1;
		public bool Loop;
		public float PlaybackRate = 1;

		internal SoundPlayer(string name)
		{
			Name = name;
		}

		public void Play()
		{
			Playing = true;
			Device.Sounds.Add(Name);
		}

		public void Stop()
		{
			Playing = false;
		}

		public void Dispose()
		{
			Playing = false;
		}
	}

	public class Bgm
	{
		internal string Name;

		public Bgm(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("no such music", fileName);
			Name = Device.NameOf(fileName);
		}

		public BgmPlayer CreatePlayer()
		{
			BgmPlayer player = new BgmPlayer(Name);
			Device.Music = player;
			return player;
		}

		/// <summary>
		/// Dispose does nothing in this stub, while the runtime's Bgm.Dispose releases the loaded
		/// music; any player made from it keeps its state here.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class BgmPlayer
	{
		internal string Name;
		internal bool Playing;
		public float Volume = 1;
		public bool Loop;

		internal BgmPlayer(string name)
		{
			Name = name;
		}

		public void Play()
		{
			Playing = true;
		}

		public void Stop()
		{
			Playing = false;
		}

		public void Dispose()
		{
			Playing = false;
			if (Device.Music == this)
				Device.Music = null;
		}
	}
}
