/*
 * Shows and hides the options panel: Show activates the instance stored in Awake, and closing
 * plays sound 0 and deactivates it.
 */
using UnityEngine;

namespace BE
{
    /// <summary>
    /// The options panel.
    /// </summary>
    public class UISGOption : MonoBehaviour
    {
        static UISGOption instance;

        void Awake()
        {
            instance = this;
        }

        public static void Show()
        {
            instance.gameObject.SetActive(true);
        }

        public void OnButtonClose()
        {
            BEAudioManager.SoundPlay(0);
            gameObject.SetActive(false);
        }
    }
}
