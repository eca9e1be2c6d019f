/*
 * Loads five clips from Resources in Start and publishes each one as a static SoundClip bound to
 * this object's AudioSource. The statics stay null until this Start has run.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundEffects : MonoBehaviour {

    public const float BUTTON_VOLUME = 0.4f;

    public static SoundEffects instance;

    public static SoundClip pause;
    public static SoundClip drop;
    public static SoundClip lose;
    public static SoundClip addPoints;
    public static SoundClip switchBlocks;

    private static AudioSource source;

    public class SoundClip
    {
        private AudioClip clip;

        /// <summary>
        /// Static, so every SoundClip plays through the source given to the latest constructor
        /// call.
        /// </summary>
        private static AudioSource source;

        public SoundClip(AudioClip audioClip, AudioSource audioSource)
        {
            clip = audioClip;
            source = audioSource;
        }

        public AudioSource audioSource { get { return source; } }

        /// <summary>
        /// Replaces the source's clip and volume and restarts it, cutting off whatever it was
        /// playing. Play instead layers a one-shot at volume scale.
        /// </summary>
        public void PlayThread(float scale = 1.0f)
        {
            source.clip = clip;
            source.volume = scale;
            // A disabled source skips playback, but the clip and volume are still set.
            if (source.enabled)
            {
                source.Play();
            }
        }

        public void Play(float scale = 1.0f)
        {
            if (source.enabled)
            {
                source.PlayOneShot(clip, scale);
            }
        }
    }

    void Start()
    {
        instance = this;
        pause       = new SoundClip(Resources.Load("Sounds/pause") as AudioClip, audio);
        drop        = new SoundClip(Resources.Load("Sounds/boom") as AudioClip, audio);
        lose        = new SoundClip(Resources.Load("Sounds/losing") as AudioClip, audio);
        addPoints   = new SoundClip(Resources.Load("Sounds/bonus") as AudioClip, audio);
        switchBlocks= new SoundClip(Resources.Load("Sounds/switch") as AudioClip, audio);
    }
}
