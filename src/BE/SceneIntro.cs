/*
 * Hides the logo, fades it in between one and three seconds of play, then loads the Lobby scene.
 */
using UnityEngine;

namespace BE
{
    public class SceneIntro : MonoBehaviour
    {

        public CanvasGroup Logo;

        float fAge;

        void Awake()
        {
            Logo.alpha = 0f;
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Counting stops once past three seconds, so the Lobby load is requested only once.
            if (!(fAge < 3))
                return;

            fAge += Time.deltaTime;

            if (fAge > 3)
                Application.LoadLevel("Lobby");
            else if (fAge > 1)
                Logo.alpha = fAge - 1f;
        }
    }
}
