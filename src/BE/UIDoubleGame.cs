using UnityEngine;

namespace BE
{
    /// <summary>
    /// The double game: pick one of two colours; a right pick adds the win again, a wrong one
    /// takes it back.
    /// </summary>
    public class UIDoubleGame : MonoBehaviour
    {
        static UIDoubleGame instance;

        float win;

        void Awake()
        {
            instance = this;
        }

        public static void Show(float win)
        {
            instance.win = win;
            instance.gameObject.SetActive(true);
        }

        // 0 is red, 1 is black.
        public void OnButtonColor(int color)
        {
            BEAudioManager.SoundPlay(0);
            gameObject.SetActive(false);
            SceneSlotGame.instance.OnDoubleGameEnd(Random.Range(0, 2) == color ? win : -win);
        }
    }
}
