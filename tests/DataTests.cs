/*
 * Tests check two things: how symbols parse their frequency and reward tables, and how the player
 * data stored in PlayerPrefs behaves. The constructor wipes every stored preference, so each test
 * starts with zero counters, no saved level and no boost. Each test then chains setters and
 * getters on the same keys and checks the strings, sums and coin totals they return.
 */
using System;
using BE;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this wipe runs before each one; without it,
    /// counts like the day play index would carry over between tests.
    /// </summary>
    public DataTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void SymbolsParseTheirTablesAndKnowTheirWilds()
    {
        // An eleven-entry frequency string yields ten per-reel values, so the extra eleventh entry
        // is dropped; the three-entry reward string is padded with zeros to ten.
        Symbol perReel = new Symbol("A", SymbolType.Normal, "1,2,3,4,5,6,7,8,9,10,11", "0,0,5");
        Assert.True(perReel.frequencyPerReel);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, perReel.frequency);
        Assert.Equal(new[] { 0, 0, 5, 0, 0, 0, 0, 0, 0, 0 }, perReel.reward);
        Symbol single = new Symbol("B", SymbolType.Wild2X, 7, "1");
        Assert.False(single.frequencyPerReel);
        Assert.All(single.frequency, f => Assert.Equal(7, f));
        // Fewer than ten frequencies or more than ten rewards throw an index error, and a
        // non-number throws a format error, so only the frequency list tolerates extras.
        Assert.Throws<IndexOutOfRangeException>(() => new Symbol("C", SymbolType.Normal, "1,2,3", "1"));
        Assert.Throws<FormatException>(() => new Symbol("C", SymbolType.Normal, "1,2,3,4,5,x,7,8,9,10", "1"));
        Assert.Throws<IndexOutOfRangeException>(() => new Symbol("C", SymbolType.Normal, 1, "1,2,3,4,5,6,7,8,9,10,11"));
        // Checked over every enum value: only Wild, Wild2X and Wild3X report IsWild.
        foreach (SymbolType type in Enum.GetValues<SymbolType>())
            Assert.Equal(type == SymbolType.Wild || type == SymbolType.Wild2X || type == SymbolType.Wild3X, new Symbol("D", type, 1, "1").IsWild());
    }

    [Fact]
    public void PlayerDataReadsAndWritesItsKeys()
    {
        GameDataExample.AddToGameCount(2);
        GameDataExample.AddToWins(3);
        GameDataExample.AddToDayPlayIndex(4);
        // Day play index accumulates, 4 then 1 giving the 5 in the joined string.
        GameDataExample.AddToDayPlayIndex(1);
        GameDataExample.AddToDayCardGamePlayIndex(6);
        GameDataExample.UpdateSoundStatus(1);
        GameDataExample.SetLastPlayDate("d1");
        GameDataExample.SetLastCardGamePlayDate("d2");
        Assert.Equal("2 3 5 6 1 d1 d2", string.Join(" ", GameDataExample.GetGameCount(), GameDataExample.GetWins(), GameDataExample.GetDayPlayIndex(),
            GameDataExample.GetCardGameDayPlayIndex(), GameDataExample.GetSoundStatus(), GameDataExample.GetLastPlayDate(), GameDataExample.GetLastCardGamePlayDate()));
        GameDataExample.ResetGameCount();
        GameDataExample.ResetDatPlayIndex();
        GameDataExample.ResetCardGameCount();
        Assert.Equal(0, GameDataExample.GetGameCount() + GameDataExample.GetDayPlayIndex() + GameDataExample.GetCardGameDayPlayIndex());

        GameDataExample.SetUpLevels();
        GameDataExample.SetLevel(4);
        Assert.Equal(4, GameDataExample.GetLevel());
        GameDataExample.ResetLevels();
        // After ResetLevels the level reads 0, requirement 2 reads "25000-5000" and requirement 10
        // reads empty, seen as the trailing space.
        Assert.Equal("0 25000-5000 ", GameDataExample.GetLevel() + " " + GameDataExample.GetLevelRequirements(2) + " " + GameDataExample.GetLevelRequirements(10));
    }

    [Fact]
    public void CoinsEarnTheBoostOnlyOnceItIsBought()
    {
        Assert.Equal(0, GameDataExample.coins);
        GameDataExample.AddCoins(7);
        Assert.Equal(7, GameDataExample.coins);
        // Merely having the key set, even to 0, counts as purchased; the next two additions take 7
        // to 19, one more than the plain sum of 18.
        PlayerPrefs.SetInt("coins_boost", 0);
        Assert.True(GameDataExample.IsBoostPurchased);
        GameDataExample.AddCoins(7);
        GameDataExample.AddCoins(4);
        Assert.Equal(19, GameDataExample.coins);
    }
}
