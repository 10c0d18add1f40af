// Stand-in for UnityEngine's audio module (engine not available here): nothing is heard; each play writes one log line.
namespace UnityEngine
{
	public class AudioClip : Object { }

	// Plays until Stop or Pause (clips have no length here).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		bool playing, paused;

		public bool isPlaying { get { return playing; } }

		// As in the engine, a disabled source or one without a clip plays nothing.
		public void Play ()
		{
			paused = false;
			if (clip == null || !isActiveAndEnabled) {
				playing = false;
				return;
			}
			playing = true;
			Log(clip);
		}

		public void PlayOneShot (AudioClip clip)
		{
			if (clip != null && isActiveAndEnabled) Log(clip);
		}

		public void Stop ()
		{
			playing = false;
			paused = false;
		}

		public void Pause ()
		{
			if (!playing) return;
			playing = false;
			paused = true;
		}

		public void UnPause ()
		{
			if (!paused) return;
			paused = false;
			playing = true;
		}

		void Log (AudioClip c) { EngineHost.Emit("[audio] play " + c.name + " on " + gameObject.name); }
	}
}
