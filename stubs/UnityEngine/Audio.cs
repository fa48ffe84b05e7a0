// Stand-in for Unity's AudioSource, AudioClip and AudioListener: nothing is heard; sources record what they play and keep a play position.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples;
		public int frequency = 44100;

		public float length
		{
			get { return frequency > 0 ? (float)samples / frequency : 0f; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		private readonly List<string> playedLog = new List<string>();
		private bool playing;
		private float position;	// play position at realtime 'stamp'
		private float stamp;

		// Not Unity API: "Play NAME" / "PlayOneShot NAME" for each sound started, oldest first.
		public List<string> played
		{
			get { return playedLog; }
		}

		public bool isPlaying
		{
			get
			{
				Sync();
				return playing;
			}
		}

		// Advances in unscaled time while playing; back to 0 when a clip that does not loop ends.
		public float time
		{
			get
			{
				Sync();
				return position;
			}
			set
			{
				Sync();
				position = value;
			}
		}

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			playedLog.Add("Play " + clip.name);
			playing = true;
			position = 0f;
			stamp = Time.realtimeSinceStartup;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
			{
				playedLog.Add("PlayOneShot " + clip.name);
			}
		}

		private void Sync()
		{
			float now = Time.realtimeSinceStartup;
			if (playing && clip != null)
			{
				position += now - stamp;
				if (position >= clip.length)
				{
					if (loop && clip.length > 0f)
					{
						position %= clip.length;
					}
					else
					{
						playing = false;
						position = 0f;
					}
				}
			}
			stamp = now;
		}
	}
}
