// Stand-in for the Unity engine (UnityEngine.Video): not Unity's code; no picture, only the clock of the clip.
namespace UnityEngine.Video
{
    /// <summary>A clip with a length in seconds (set it when making the placeholder).</summary>
    public class VideoClip : Object
    {
        public double length { get; set; }
    }

    /// <summary>
    /// Plays a clip's clock: time stays within [0, clip.length]; while playing (enabled, active object) it advances
    /// by deltaTime each frame, before FixedUpdate, and stops at the end.
    /// </summary>
    public sealed class VideoPlayer : Behaviour
    {
        double timeField;

        public VideoClip clip { get; set; }

        public double time
        {
            get { return timeField; }
            set
            {
                double max = clip == null ? double.MaxValue : clip.length;
                timeField = value < 0 ? 0 : value > max ? max : value;
            }
        }

        public bool isPlaying { get; private set; }

        /// <summary>Plays from the current time (from the start when at the end of the clip).</summary>
        public void Play()
        {
            if (clip != null && timeField >= clip.length) timeField = 0;
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; }

        public void Stop()
        {
            isPlaying = false;
            timeField = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            time = timeField + deltaTime;
            if (clip == null || timeField >= clip.length) isPlaying = false;
        }
    }
}
