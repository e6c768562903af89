// Stand-in for RenderHeads' AVPro Video (RenderHeads.Media.AVProVideo): only the types the ILRuntime delegate
// adapter names; no video is played.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public delegate void ProcessExtractedFrame(Texture2D extractedFrame);
    }

    public class MediaPlayerEvent
    {
        public enum EventType { }
    }

    public enum ErrorCode { }
}
