using UnityEngine;

namespace BE
{
    /// <summary>
    /// The shop panel; its coin packs' buttons call SceneSlotGame.BuyCoinsPack, which closes it.
    /// </summary>
    public class UISGShop : MonoBehaviour
    {
        static UISGShop instance;

        void Awake()
        {
            instance = this;
        }

        public static void Show()
        {
            instance.gameObject.SetActive(true);
        }
    }
}
