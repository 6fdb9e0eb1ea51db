using UnityEngine;

namespace ElbeMex {
    /// <summary>
    /// Shared resource factory for audio clips, rooted at the Audio folder.
    /// </summary>
    public class AudioClipFactory : BaseResourceFactory<AudioClip, AudioClipFactory> {
        public AudioClipFactory() {
            Path = "Audio/";
        }
    }
}
