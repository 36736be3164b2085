// Stand-in for Unity's video player (UnityEngine.Video): keeps url, clip and play state; no frames are decoded.
namespace UnityEngine.Video
{
    public enum VideoRenderMode { MaterialOverride = 3 }
    public enum VideoAudioOutputMode { None, AudioSource }

    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<ushort, AudioSource> audioTargets = new System.Collections.Generic.Dictionary<ushort, AudioSource>();
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Preparation completes at once in the call when a url or clip is set, unlike Unity, where
        /// isPrepared turns true only later.
        /// </summary>
        public void Prepare() => isPrepared = !string.IsNullOrEmpty(url) || clip != null;
        public void Play() { Prepare(); isPlaying = isPrepared; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => audioTargets[trackIndex] = source;
    }
}
