/*
 * Shows one message dialog through a static Show, which fills the title and body, stores the
 * callback and sets SceneSlotGame.uiState. OK or Cancel hides it, resets uiState to 0 and passes 0
 * or 1 to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BE
{
    public enum MsgType
    {
        OkCancel
    }

    /// <summary>
    /// A message dialog: OK answers 0 and Cancel 1 to the callback. While it is open,
    /// SceneSlotGame.uiState is 1.
    /// </summary>
    public class UISGMessage : MonoBehaviour
    {
        static UISGMessage instance;

        public Text textTitle;
        public Text textMessage;

        Action<int> callback;

        void Awake()
        {
            instance = this;
        }

        public static void Show(string title, string message, MsgType type, Action<int> callback)
        {
            instance.textTitle.text = title;
            instance.textMessage.text = message;
            instance.callback = callback;
            SceneSlotGame.uiState = 1;
            instance.gameObject.SetActive(true);
        }

        public void OnButtonOk()
        {
            Close(0);
        }

        public void OnButtonCancel()
        {
            Close(1);
        }

        void Close(int result)
        {
            gameObject.SetActive(false);
            SceneSlotGame.uiState = 0;
            // The callback runs only after the dialog is hidden and uiState is reset, so it can
            // open another message.
            callback(result);
        }
    }
}
