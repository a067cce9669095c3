using UnityEngine;

namespace BE
{
    /// <summary>
    /// The player's saved gold, loaded when the scene wakes and updated on screen each frame.
    /// </summary>
    public class BESetting : MonoBehaviour
    {
        public static BENumber Gold;

        void Awake()
        {
            Gold = new BENumber(BENumber.IncType.VALUE, "#,##0", 0f, 10000000000f, PlayerPrefs.GetFloat("Gold"));
        }

        void Update()
        {
            Gold.Update();
        }

        public static void Save()
        {
            PlayerPrefs.SetFloat("Gold", (float)Gold.Target());
            PlayerPrefs.Save();
        }
    }
}
