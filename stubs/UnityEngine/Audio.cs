// Stand-in for UnityEngine.AudioClip and AudioSource: playback state only, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private bool playing;
        private float startTime;

        public AudioClip clip;
        public bool loop;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            // The end comes from scaled Time.time here, so timeScale 0 stalls it, while Unity
            // audio ignores timeScale.
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
