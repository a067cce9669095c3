using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BE
{
    /// <summary>
    /// The pay table: each symbol with what a run of 1 to 10 of it pays; closed by
    /// SceneSlotGame.closePaytable.
    /// </summary>
    public class UISGPayTable : MonoBehaviour
    {
        static UISGPayTable instance;

        public Text textList;

        void Awake()
        {
            instance = this;
        }

        public static void Show(SlotGame slot)
        {
            instance.textList.text = string.Join("\n", slot.Symbols.Select(symbol => symbol.prfab.name
                + (symbol.type == SymbolType.FreeSpin ? " (free spins)" : "") + ":"
                + string.Concat(symbol.reward.Select((reward, i) => reward > 0 ? " " + (i + 1) + "x=" + reward : ""))));
            instance.gameObject.SetActive(true);
        }
    }
}
