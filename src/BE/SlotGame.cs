using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BE
{
    public enum SlotReturnCode
    {
        Success,
        NoGold,
        InSpin
    }

    public enum SymbolType
    {
        Normal,
        Wild,
        Wild2X,
        Wild3X,
        FreeSpin
    }

    /// <summary>
    /// The outcome of the last spin and the state of a free-spin run.
    /// </summary>
    public class GameResult
    {
        public float GameWin;
        public int NewFreeSpinCount;
        // Free spins of the current run, the one being played (1 up to the total), and those won
        // and not yet played.
        public int FreeSpinTotalCount;
        public int FreeSpinCount;
        public int FreeSpinAccumCount;

        public bool InFreeSpin()
        {
            return FreeSpinTotalCount > 0;
        }
    }

    /// <summary>
    /// Slot machine of 5 reels and 3 rows: bets, paylines, spins, wins, free spins and the
    /// splash sequence that follows each spin.
    /// </summary>
    public class SlotGame : MonoBehaviour
    {
        public static SlotGame instance;

        public const int Reels = 5;
        public const int Rows = 3;

        // Each payline names the row it crosses on each reel.
        public List<int[]> Lines = new List<int[]> {
            new int[] { 1, 1, 1, 1, 1 },
            new int[] { 0, 0, 0, 0, 0 },
            new int[] { 2, 2, 2, 2, 2 },
            new int[] { 0, 1, 2, 1, 0 },
            new int[] { 2, 1, 0, 1, 2 },
            new int[] { 0, 0, 1, 2, 2 },
            new int[] { 2, 2, 1, 0, 0 },
            new int[] { 1, 0, 1, 2, 1 },
            new int[] { 1, 2, 1, 0, 1 },
        };
        public List<int> BetTable = new List<int> { 1, 2, 5, 10, 20, 50, 100 };
        public List<Symbol> Symbols;

        public float Gold;
        public int Line = 1;
        public int Bet;
        public GameResult gameResult = new GameResult();

        // Splash kinds: 0 the winning lines, 3 the free spins won.
        public int[] SplashCount = new int[4];
        public int SplashActive;
        public bool InSplashShow;

        // The drawn window [reel, row], empty before the first spin, and how many reels have
        // stopped on it.
        public Symbol[,] Window = new Symbol[Reels, Rows];
        public int Stopped = Reels;

        float spinTime;
        float spinWin;
        int winLines;
        bool inSplashSequence;
        int splashShown = -1;
        float splashTime;

        public int RealBet { get { return BetTable[Bet]; } }
        public int TotalBet { get { return RealBet * Line; } }

        void Awake()
        {
            instance = this;
            Symbols = new List<Symbol> {
                new Symbol("Cherry", SymbolType.Normal, 30, "0,0,5,15,40"),
                new Symbol("Lemon", SymbolType.Normal, 30, "0,0,5,15,40"),
                new Symbol("Bell", SymbolType.Normal, 20, "0,0,10,30,80"),
                new Symbol("Bar", SymbolType.Normal, 15, "0,0,20,60,150"),
                new Symbol("Seven", SymbolType.Normal, 8, "0,0,50,200,1000"),
                new Symbol("Wild", SymbolType.Wild, "3,3,3,3,3,0,0,0,0,0", "0,0,50,200,1000"),
                new Symbol("Wild2X", SymbolType.Wild2X, "0,2,2,2,0,0,0,0,0,0", "0,0,50,200,1000"),
                new Symbol("Wild3X", SymbolType.Wild3X, "0,1,1,1,0,0,0,0,0,0", "0,0,50,200,1000"),
                new Symbol("FreeSpin", SymbolType.FreeSpin, "3,3,3,3,3,0,0,0,0,0", "0,0,10,12,15,20,20,20,20,20"),
            };
        }

        public float GetGold()
        {
            return Gold;
        }

        public void AddToGold(int value)
        {
            Gold += value;
        }

        // Both wrap around, so a single button cycles and the +/- buttons step.
        public void LineSet(int value)
        {
            Line = value > Lines.Count ? 1 : value < 1 ? Lines.Count : value;
        }

        public void BetSet(int value)
        {
            Bet = value >= BetTable.Count ? 0 : value < 0 ? BetTable.Count - 1 : value;
        }

        public bool Spinable()
        {
            return Stopped == Reels && !InSplashShow && !inSplashSequence;
        }

        public SlotReturnCode Spin()
        {
            if (Stopped < Reels)
                return SlotReturnCode.InSpin;
            if (gameResult.FreeSpinAccumCount > 0)
            {
                gameResult.FreeSpinAccumCount--;
                gameResult.FreeSpinCount++;
            }
            else if (Gold < TotalBet)
            {
                return SlotReturnCode.NoGold;
            }
            else
            {
                Gold -= TotalBet;
            }

            for (int reel = 0; reel < Reels; reel++)
                for (int row = 0; row < Rows; row++)
                    Window[reel, row] = Draw(reel);
            spinWin = 0;
            winLines = 0;
            for (int i = 0; i < Line; i++)
            {
                float win = LineWin(Lines[i]);
                spinWin += win;
                if (win > 0)
                    winLines++;
            }
            gameResult.GameWin = 0;
            inSplashSequence = false;
            Stopped = 0;
            spinTime = 0;
            return SlotReturnCode.Success;
        }

        Symbol Draw(int reel)
        {
            int pick = Random.Range(0, Symbols.Sum(s => s.frequency[reel]));
            foreach (Symbol symbol in Symbols)
            {
                pick -= symbol.frequency[reel];
                if (pick < 0)
                    return symbol;
            }
            return null;
        }

        public void StopSpin()
        {
            while (Stopped < Reels)
                StopReel();
        }

        void StopReel()
        {
            Stopped++;
            SceneSlotGame.instance.OnReelStop(Stopped - 1);
            if (Stopped == Reels)
                EndSpin();
        }

        void Update()
        {
            if (Stopped < Reels)
            {
                // The first reel stops after 0.8 seconds, each next one 0.3 seconds later.
                spinTime += Time.deltaTime;
                if (spinTime >= 0.8f + 0.3f * Stopped)
                    StopReel();
                return;
            }
            if (!inSplashSequence)
                return;

            if (splashShown >= 0)
            {
                // Each splash stays up 2.5 seconds, longer than the free-spin window's two, and
                // the next comes once the scene's hide has cleared its count.
                splashTime += Time.deltaTime;
                if (splashTime - Time.deltaTime < 2.5f && splashTime >= 2.5f)
                    SceneSlotGame.instance.OnSplashHide(splashShown);
                if (SplashCount[splashShown] > 0)
                    return;
                splashShown = -1;
            }
            while (SplashActive < SplashCount.Length && SplashCount[SplashActive] == 0)
                SplashActive++;
            if (SplashActive < SplashCount.Length)
            {
                splashShown = SplashActive;
                splashTime = 0;
                SceneSlotGame.instance.OnSplashShow(splashShown);
            }
            else
            {
                inSplashSequence = false;
                SceneSlotGame.instance.OnSplashEnd();
            }
        }

        void EndSpin()
        {
            gameResult.GameWin = spinWin;
            Gold += spinWin;

            // Free-spin symbols count anywhere in the window; n of them win reward[n-1] spins, and
            // more than ten count as ten.
            Symbol[] freeSpins = Window.Cast<Symbol>().Where(s => s.type == SymbolType.FreeSpin).ToArray();
            gameResult.NewFreeSpinCount = freeSpins.Length > 0 ? freeSpins[0].reward[System.Math.Min(freeSpins.Length, 10) - 1] : 0;
            gameResult.FreeSpinTotalCount += gameResult.NewFreeSpinCount;
            gameResult.FreeSpinAccumCount += gameResult.NewFreeSpinCount;
            if (gameResult.FreeSpinAccumCount == 0)
            {
                gameResult.FreeSpinTotalCount = 0;
                gameResult.FreeSpinCount = 0;
            }

            SplashCount = new int[] { winLines, 0, 0, gameResult.NewFreeSpinCount };
            SplashActive = 0;
            splashShown = -1;
            InSplashShow = gameResult.GameWin > 0 || SplashCount.Any(c => c > 0);
            inSplashSequence = true;
            SceneSlotGame.instance.OnSpinEnd();
        }

        // The run from the leftmost reel of one symbol, wilds standing for any; a run of wilds
        // alone pays as the first wild. Each Wild2X doubles the pay and each Wild3X triples it.
        float LineWin(int[] line)
        {
            Symbol pay = Window[0, line[0]];
            float multiplier = Multiplier(pay);
            int count = 1;
            for (; count < Reels; count++)
            {
                Symbol symbol = Window[count, line[count]];
                if (pay.IsWild() && !symbol.IsWild())
                    pay = symbol;
                else if (!symbol.IsWild() && symbol != pay)
                    break;
                multiplier *= Multiplier(symbol);
            }
            if (pay.type == SymbolType.FreeSpin)
                return 0;
            return pay.reward[count - 1] * RealBet * multiplier;
        }

        static float Multiplier(Symbol symbol)
        {
            return symbol.type == SymbolType.Wild2X ? 2 : symbol.type == SymbolType.Wild3X ? 3 : 1;
        }
    }
}
