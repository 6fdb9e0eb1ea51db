/*
 * Plays sound effects and background music through two AudioSource components that it adds to its
 * own GameObject, and makes sure the scene has an AudioListener. Sound clips come from an
 * AudioClipFactory created in Awake, while music clips are loaded directly from Resources by path.
 * Music and sounds have separate volume, mute and play controls, and the sound switches act on
 * every AudioSource on this GameObject except the music source.
 */
using UnityEngine;

namespace ElbeMex
{
    /// <summary>
    /// 声音管理器
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        AudioListener mAudioListener;

        AudioSource mMusicSource;
        AudioSource mSoundSource;

        private AudioClipFactory factory;

        void Awake()
        {
            factory = new AudioClipFactory();
        }

        public float MusicVolume
        {
            get => mMusicSource.volume;
            set =>mMusicSource.volume = value;
        }

        public float SoundVolume
        {
            get => mSoundSource.volume;
            set => mSoundSource.volume = value;
        }

        public bool IsMusicOn => !mMusicSource.mute;
        public bool IsSoundOn => !mSoundSource.mute;

        void OnEnable()
        {
            // The sources are created in OnEnable, so the volume and mute members work only after
            // it has run. The null checks stop a second enable from adding more sources.
            if (!mMusicSource) {
                mMusicSource = gameObject.AddComponent<AudioSource>();
            }
            if (!mSoundSource) {
                mSoundSource = gameObject.AddComponent<AudioSource>();
            }
            CheckAudioListener();
        }

        public void CheckAudioListener()
        {
            // An existing listener in the scene is reused, and a new one is added to this
            // GameObject only when none is found.
            if(!mAudioListener) {
                mAudioListener = FindObjectOfType<AudioListener>();
            }
            if (!mAudioListener) {
                mAudioListener = gameObject.AddComponent<AudioListener>();
            }
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="name">资源名</param>
        public void PlaySound(string name)
        {
            AudioClip clip=factory.GetSingleResource(name);
            PlaySound(clip);
        }

        public void PlaySound(AudioClip audioClip)
        {
            // All sounds share one source, so assigning a new clip and calling Play cuts off any
            // sound that is still playing.
            mSoundSource.clip = audioClip;
            mSoundSource.Play();
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayMusic(string name, bool isLoop)
        {
            AudioClip clip = Resources.Load<AudioClip>(name);
            mMusicSource.clip = clip;
            mMusicSource.Play();
            mMusicSource.loop = isLoop;
        }

        public void StopMusic()
        {
            mMusicSource.Stop();
        }

        public void PauseMusic()
        {
            mMusicSource.Pause();
        }

        public void ResumeMusic()
        {
            mMusicSource.UnPause();
        }

        public void MusicOff()
        {
            // Pausing as well as muting lets MusicOn resume from the same point, instead of the
            // music having played on silently.
            mMusicSource.Pause();
            mMusicSource.mute = true;
        }

        public void MusicOn()
        {
            mMusicSource.UnPause();
            mMusicSource.mute = false;
        }

        public void SoundOff()
        {
            // This mutes every other AudioSource on this GameObject, including sources added after
            // OnEnable, but IsSoundOn still reports only the sound source.
            AudioSource[] audios = GetComponents<AudioSource>();

            foreach (AudioSource audio in audios) {
                if(audio != mMusicSource) {
                    audio.mute = true;
                }
            }
        }

        public void SoundOn()
        {
            AudioSource[] audios = GetComponents<AudioSource>();

            foreach (AudioSource audio in audios) {
                if (audio != mMusicSource) {
                    audio.mute = false;
                }
            }
        }
    }
}
