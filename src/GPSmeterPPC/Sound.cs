using System;
using System.IO;

namespace GPSmeterPPC
{
	/// <summary>
	/// Plays a WAV stream, such as one of the embedded _sounds.
	/// </summary>
	public class Sound
	{
		private System.Media.SoundPlayer player;

		public Sound(Stream wavstream)
		{
			player = new System.Media.SoundPlayer(wavstream);
		}

		public void Play()
		{
			player.Play();
		}
	}
}
