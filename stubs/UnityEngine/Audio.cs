// Part of the engine stand-in: AudioSource, AudioClip, AudioListener (no sound output: play state,
// and a line in the engine log for each clip played).
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioListener : Behaviour { }

    // Playing from Play until the clip's length has passed in real time (a looping clip until Stop).
    public class AudioSource : Behaviour
    {
        float startedAt;      // realtime the current play (re)started, minus what was played before a pause
        float pausedAt = -1;  // seconds played when paused, -1 when not paused
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || pausedAt >= 0 || clip == null) return false;
                return loop || Time.realtimeSinceStartup - startedAt < clip.length;
            }
        }

        public void Play()
        {
            startedAt = Time.realtimeSinceStartup - (pausedAt >= 0 ? pausedAt : 0);
            pausedAt = -1;
            playing = true;
            if (clip != null)
                Debug.Log("Audio: " + name + " plays " + clip.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
        }
        public void Stop() { playing = false; pausedAt = -1; }
        public void Pause()
        {
            if (isPlaying) pausedAt = Time.realtimeSinceStartup - startedAt;
        }

        internal override void OnCloned() { playing = false; pausedAt = -1; }
    }
}
