// Stand-in for the Unity engine (UnityEngine), written from the game scripts' calls: sound and WWW.
// Nothing is sent to a sound device: a clip knows its length from its file, and a playing source lasts that long in game time.
using System;
using System.IO;
using NVorbis;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float length;
		internal bool ready;
		public bool isReadyToPlay { get { return ready; } }

		internal static AudioClip Load(string path)
		{
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileName(Path.GetDirectoryName(path)) + "/" + Path.GetFileNameWithoutExtension(path);
			if (!File.Exists(path)) return clip;
			try
			{
				if (path.EndsWith(".ogg"))
				{
					using (VorbisReader ogg = new VorbisReader(path)) clip.length = (float)ogg.TotalTime.TotalSeconds;
				}
				else
				{
					byte[] wav = File.ReadAllBytes(path);
					int at = 12, byteRate = 0;
					while (at + 8 <= wav.Length)
					{
						string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
						int size = BitConverter.ToInt32(wav, at + 4);
						if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
						if (id == "data") { clip.length = byteRate > 0 ? (float)size / byteRate : 0f; break; }
						at += 8 + size + (size & 1);
					}
				}
				clip.ready = true;
			}
			catch (Exception e)
			{
				Debug.Log("cannot read " + path + ": " + e.Message);
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		internal float time;
		internal bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null || !clip.ready) return;
			time = 0f;
			playing = true;
		}

		public void Stop() { playing = false; }

		internal void Advance(float dt)
		{
			if (!playing) return;
			time += dt;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0) time %= clip.length;
				else playing = false;
			}
		}
	}

	// Loads a file:// URL at once: it is done as soon as it is made.
	public class WWW : IDisposable
	{
		readonly string path;

		public WWW(string url)
		{
			path = url.StartsWith("file://") ? url.Substring(7) : url;
		}

		/// <summary>
		/// Always true in this stub, unlike Unity's WWW, which loads in the background and is done
		/// only later.
		/// </summary>
		public bool isDone { get { return true; } }

		public void Dispose() { }

		public AudioClip audioClip { get { return AudioClip.Load(path); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(0, 0);
				if (File.Exists(path)) t.LoadImage(File.ReadAllBytes(path));
				return t;
			}
		}
	}
}
