/*
 * Describes one reel symbol: its type, a pooled prefab loaded from Resources, and ten frequencies
 * and rewards parsed from comma-separated text. The two constructors differ only in frequency,
 * either a list of ten values or a single value copied to all ten.
 */
using UnityEngine;

// 각 심볼이 마추는 기능
namespace BE
{
    [System.Serializable]
    public class Symbol
    {

        public GameObject prfab;
        public SymbolType type;
        public bool frequencyPerReel;
        /// <summary>
        /// Fixed at ten entries, and both constructors fill all ten.
        /// </summary>
        public int[] frequency = new int[10];
        /// <summary>
        /// BaseSet fills as many entries as the reward text lists. The rest stay 0, and more than
        /// ten values throws.
        /// </summary>
        public int[] reward = new int[10];

        // 각 심볼이 다른 빈도를 갖음
        public Symbol(string _path,SymbolType _type,string _frequency,string _reward){
            BaseSet (_path, _type, _reward);
            frequencyPerReel = true;
            // The text needs at least ten comma-separated integers: extra ones are ignored, and
            // fewer throw.
            string[] temps = _frequency.Split (',');
            for (int i = 0; i < 10; i++) {
                frequency[i] = int.Parse(temps[i]);
            }

        }
        // 모든 심볼이 같은 빈도를 갖음
        public Symbol(string _path,SymbolType _type,int _frequency,string _reward){
            BaseSet (_path, _type, _reward);
            frequencyPerReel = false;
            for (int i = 0; i < 10; i++) {
                frequency[i] = _frequency;
            }
        }

        private void BaseSet(string _path,SymbolType _type,string _reward){
            type = _type;

            // A missing resource loads as null, leaving prfab null with nothing pooled.
            SetPrefab ((GameObject)Resources.Load (_path, typeof (GameObject)));
            string[] temp = _reward.Split (',');
            for (int i = 0; i < temp.Length; i++) {
                reward [i] = int.Parse (temp [i]);
            }
        }

        // Wild심볼인지 체크함
        public bool IsWild(){
            if (type == SymbolType.Wild
                || type == SymbolType.Wild2X || type == SymbolType.Wild3X)
                return true;
            return false;

        }


        // prefab으로 등록함
        public void SetPrefab(GameObject go){
            prfab = go;
            if (go != null) {
                BEObjectPool.AddPoolItem (go, 20);
            }

        }
    }
}
