/*
 * Static helpers keep player progress in Unity PlayerPrefs: game, win and per-day play counters, a
 * sound flag, last play dates as strings, a coin balance with an optional 20% boost, and a current
 * level with per-level requirement strings. No state is cached here, so every getter reads storage
 * and every Add call reads the stored value, adds to it and writes the sum back. Level
 * requirements exist only after SetUpLevels has run.
 */
using UnityEngine;

public class GameDataExample
{
    public static string GameCount = "GameCount";
    public static string Wins = "Wins";
    public static string LastPlayDate = "LastPlayDate";
    public static string CardGameLastPlayDate = "CardGameLastPlayDate";
    public static string SoundOn = "SoundOn";
    public static string DayPlayIndex = "DayPlayIndex";
    public static string CardGameDayPlayIndex = "CardGameDayPlayIndex";

    public static int GetSoundStatus()
    {
        return PlayerPrefs.GetInt(SoundOn);
    }
    public static int GetDayPlayIndex()
    {
        return PlayerPrefs.GetInt(DayPlayIndex);
    }
    public static void AddToDayPlayIndex(int val)
    {
        // A missing key reads as 0, so the first call with val 1 stores 1; after ResetDatPlayIndex
        // deletes the key the count starts from 0 again.
        PlayerPrefs.SetInt(DayPlayIndex, GetDayPlayIndex() + val);
    }
    public static void ResetDatPlayIndex()
    {
        PlayerPrefs.DeleteKey(DayPlayIndex);
    }
    public static void UpdateSoundStatus(int flag)
    {
        PlayerPrefs.SetInt(SoundOn, flag);
    }
    public static string GetLastPlayDate()
    {
        return PlayerPrefs.GetString(LastPlayDate);
    }
    public static void SetLastPlayDate(string Date)
    {
        PlayerPrefs.SetString(LastPlayDate, Date);
    }
    public static string GetLastCardGamePlayDate()
    {
        return PlayerPrefs.GetString(CardGameLastPlayDate);
    }
    public static void SetLastCardGamePlayDate(string Date)
    {
        PlayerPrefs.SetString(CardGameLastPlayDate, Date);
    }
    public static int GetCardGameDayPlayIndex()
    {
        return PlayerPrefs.GetInt(CardGameDayPlayIndex);
    }
    public static void AddToDayCardGamePlayIndex(int val)
    {
        PlayerPrefs.SetInt(CardGameDayPlayIndex, GetCardGameDayPlayIndex() + val);
    }
    public static void ResetCardGameCount()
    {
        PlayerPrefs.DeleteKey(CardGameDayPlayIndex);
    }
    public static int GetGameCount()
    {
        return PlayerPrefs.GetInt(GameCount);
    }
    public static int GetWins()
    {
        return PlayerPrefs.GetInt(Wins);
    }
    public static void AddToWins(int val)
    {
        PlayerPrefs.SetInt(Wins, GetWins() + val);
    }
    public static void AddToGameCount(int num)
    {
        PlayerPrefs.SetInt(GameCount, GetGameCount() + num);
    }
    public static void ResetGameCount()
    {
        PlayerPrefs.DeleteKey(GameCount);
    }

    /// <summary>
    /// Returns 0 when no balance has been stored yet.
    /// </summary>
    public static int coins
    {
        get
        {
            if (PlayerPrefs.HasKey("coins"))
            {
                return PlayerPrefs.GetInt("coins");
            }

            return 0;
        }
    }

    public static void AddCoins(int amount)
    {
        if (IsBoostPurchased)
        {
            // Adds 20% rounded down: 17 becomes 17 + floor(3.4) = 20, while 4 gains nothing
            // because floor(0.8) is 0; a negative amount such as -17 becomes -21.
            amount += Mathf.FloorToInt(amount * 0.2f);
        }

        // The possibly boosted amount is added to the current balance and stored at once.
        PlayerPrefs.SetInt("coins", coins + amount);

    }

    public static void EnableCoinsBoost()
    {
        PlayerPrefs.SetInt("coins_boost", 1);
    }

    /// <summary>
    /// Only the key's presence matters; the stored value is not read, and nothing in this class
    /// deletes the key.
    /// </summary>
    public static bool IsBoostPurchased
    {
        get
        {
            if (PlayerPrefs.HasKey("coins_boost"))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Separates the two targets inside each level requirement string.
    /// </summary>
    public static char SpecialCharacter = '-';

    /**
     * level manager
     */
    public static string Level = "Level";

    public static int GetLevel()
    {
        return PlayerPrefs.GetInt(Level);
    }

    public static void SetLevel(int level)
    {
        PlayerPrefs.SetInt(Level, level);
    }
    public static string GetLevelRequirements(int Lev)
    {
        // The key is "Level" plus the number, so Lev 3 reads "Level3"; SetUpLevels writes keys
        // only for 1 through 9.
        return PlayerPrefs.GetString(Level + Lev);
    }

    /// <summary>
    /// Each entry holds two targets joined by SpecialCharacter, e.g. "25000-5000" for level 2.
    /// Running it again overwrites the same nine keys.
    /// </summary>
    public static void SetUpLevels()
    {
        PlayerPrefs.SetString("Level1", "7000-4000");
        PlayerPrefs.SetString("Level2", "25000-5000");
        PlayerPrefs.SetString("Level3", "40000-10000");
        PlayerPrefs.SetString("Level4", "70000-10000");
        PlayerPrefs.SetString("Level5", "150000-20000");
        PlayerPrefs.SetString("Level6", "350000-20000");
        PlayerPrefs.SetString("Level7", "500000-25000");
        PlayerPrefs.SetString("Level8", "800000-25000");
        PlayerPrefs.SetString("Level9", "1000000-30000");
    }

    public static void ResetLevels()
    {
        // Only the current level goes back to 0; the requirement strings stay stored.
        SetLevel(0);
    }

}
