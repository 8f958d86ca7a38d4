/*
 * Plays clips through the AudioSource on its own object, fetched in Awake, so that component must
 * exist first. Awake also points Instance at the newest instance.
 */
using UnityEngine;

namespace SgLib
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }

        public AudioClip jump;
        public AudioClip gameOver;

        private AudioSource audioSource;

        void Awake()
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// With stopOthers set, whatever is playing stops first.
        /// </summary>
        public void PlaySound(AudioClip clip, bool stopOthers = false, float volume = 1f)
        {
            if (stopOthers)
            {
                audioSource.Stop();
            }
            audioSource.PlayOneShot(clip, volume);
        }
    }
}
