using UnityEngine;

namespace BE
{
    /// <summary>
    /// Plays the scene's sound effects by index; the button click is 0.
    /// </summary>
    public class BEAudioManager : MonoBehaviour
    {
        static BEAudioManager instance;

        public AudioClip[] clips;

        void Awake()
        {
            instance = this;
        }

        public static void SoundPlay(int index)
        {
            instance.GetComponent<AudioSource>().PlayOneShot(instance.clips[index]);
        }
    }
}
