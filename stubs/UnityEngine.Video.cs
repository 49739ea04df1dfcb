// Stand-in for UnityEngine.Video; not Unity's library.
// VideoPlayer holds its settings and plays nothing: Prepare makes it prepared at once, and it never reaches its
// loop point.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip,
        Url
    }

    public enum VideoAspectRatio
    {
        NoScaling,
        FitVertically
    }

    public enum VideoRenderMode
    {
        CameraFarPlane,
        CameraNearPlane
    }

    public enum VideoAudioOutputMode
    {
        None,
        AudioSource
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoSource source { get; set; }
        public string url { get; set; }
        public bool isLooping { get; set; }
        public VideoAspectRatio aspectRatio { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public Camera targetCamera { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public ushort controlledAudioTrackCount { get; set; }
        public bool isPrepared { get; private set; }

        /// <summary>
        /// These track settings are dropped here, while Unity's player enables the tracks and
        /// routes them to the given AudioSource.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        public void Prepare()
        {
            isPrepared = true;
        }

        public void Play()
        {
        }
    }
}
