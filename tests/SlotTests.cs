/*
 * Tests drive the slot scene through text commands and simulated time, then check gold, counters,
 * texts, panels and logged sounds. Each test opens the scene with a saved gold amount and rigs
 * every symbol's per-reel frequency so each reel can draw only one named symbol, which makes every
 * spin's outcome fixed. scene.Execute takes commands and returns null on success, while Engine.Run
 * and Engine.Frame advance time. Tests share static state such as PlayerPrefs, the quit flag and
 * the UI state, so parallel runs are disabled and the constructor clears this state.
 */
using System;
using System.IO;
using System.Linq;
using BE;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SlotTests
{
    /// <summary>
    /// Replaced on each Open, so Game and Slot always read through the latest scene.
    /// </summary>
    Scenes scene;
    /// <summary>
    /// Console output gathers printed notices such as the ad line; the error stream gathers the
    /// sound clip lines.
    /// </summary>
    StringWriter output = new StringWriter();
    StringWriter log = new StringWriter();

    SceneSlotGame Game { get { return scene.Game; } }
    SlotGame Slot { get { return scene.Game.Slot; } }

    public SlotTests()
    {
        PlayerPrefs.DeleteAll();
        // These static flags outlive a single test, so they are reset along with PlayerPrefs.
        Engine.QuitRequested = false;
        SceneSlotGame.uiState = 0;
        Console.SetOut(output);
        Console.SetError(log);
    }

    const string Cherries = "Cherry,Cherry,Cherry,Cherry,Cherry";
    /// <summary>
    /// Five different symbols, used where a spin should win nothing.
    /// </summary>
    const string Nothing = "Lemon,Bell,Cherry,Bar,Seven";

    // Opens the slot scene with that gold; each reel then draws only the symbol named for it.
    void Open(float gold, string reels = Nothing)
    {
        PlayerPrefs.SetFloat("Gold", gold);
        scene = Scenes.Slot();
        Force(reels);
    }

    /// <summary>
    /// Execute returns null when a command is accepted and non-null otherwise, as "buy x" shows.
    /// </summary>
    void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Null(scene.Execute(command));
    }

    /// <summary>
    /// Each reel gets frequency 1 for the symbol whose prefab name is listed for it and 0 for all
    /// others, so that reel has one possible draw; the list must name a symbol for every reel or
    /// indexing fails.
    /// </summary>
    void Force(string reels)
    {
        string[] names = reels.Split(',');
        foreach (Symbol symbol in Slot.Symbols)
            for (int reel = 0; reel < SlotGame.Reels; reel++)
                symbol.frequency[reel] = symbol.prfab.name == names[reel] ? 1 : 0;
    }

    bool Showing(string panel)
    {
        // Single throws unless exactly one panel carries that label.
        return scene.Panels.Single(p => p.label == panel).panel.activeSelf;
    }

    [Fact]
    public void IntroFadesInTheLogoAndAsksForTheLobbyOnce()
    {
        // The logo stays transparent through 0.95 s, is about half visible at 1.5 s and fully
        // visible at 2.1 s; the Lobby load is requested only after 2 s more, and only once.
        SceneIntro intro = Scenes.Intro();
        Engine.Run(0.95f);
        Assert.Equal(0f, intro.Logo.alpha);
        Engine.Run(0.55f);
        Assert.InRange(intro.Logo.alpha, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.Equal(1f, intro.Logo.alpha);
        Assert.Empty(Engine.LoadRequests);
        Engine.Run(2);
        Assert.Equal(new[] { "Lobby" }, Engine.LoadRequests);
    }

    [Fact]
    public void SlotScreenStartsWithSavedGoldAndFilledTexts()
    {
        Open(1234567);
        // Gold shows thousands separators; total win starts at 0, and line, bet and total bet all
        // start at 1.
        Assert.Equal("1,234,567 0 1 1 1", string.Join(" ", new[] { Game.textGold, Game.textTotalWin, Game.textLine, Game.textBet, Game.textTotalBet }.Select(t => t.text)));
        Assert.True(Game.userButtons.All(b => b.interactable));
    }

    [Fact]
    public void HomeShowsAnAdUnlessRemovedAndReopensWithTheSavedGold()
    {
        // Three cherries win 5 at bet 1, so reopening shows 500 - 1 + 5 = 504 from saved gold.
        Open(500, "Cherry,Cherry,Cherry,Lemon,Lemon");
        Do("spin", "stop", "home");
        Assert.Contains("menu-return ad", output.ToString());
        Assert.Equal(new[] { "1" }, Engine.LoadRequests);
        scene = Scenes.Slot();
        Assert.Equal("504", Game.textGold.text);
        PlayerPrefs.SetInt("RemoveAds", 1);
        output.GetStringBuilder().Clear();
        Do("home");
        Assert.Empty(output.ToString());
    }

    [Fact]
    public void SpinTakesTheBetStopsTheReelsInTurnAndPaysTheWin()
    {
        // The bet of 1 leaves gold at once. The first reel stops after 1 s and the next 0.3 s
        // later. Once all reels stop, 999 + 5 = 1004 is saved and the controls come back.
        Open(1000, "Cherry,Cherry,Cherry,Lemon,Lemon");
        Do("spin");
        Assert.Equal(999f, PlayerPrefs.GetFloat("Gold"));
        Assert.Equal(1, GameDataExample.GetGameCount());
        Assert.True(Game.StopButton.activeSelf && !Game.SpinButton.activeSelf);
        Assert.False(Game.userButtons[1].interactable);
        Engine.Run(1);
        Assert.Equal(1, Slot.Stopped);
        Engine.Run(0.3f);
        Assert.Equal(2, Slot.Stopped);
        Engine.Run(1);
        Assert.Equal(1004f, PlayerPrefs.GetFloat("Gold"));
        Assert.Equal("5", Game.textTotalWin.text);
        Assert.Equal(1, GameDataExample.GetWins());
        Assert.True(Game.SpinButton.activeSelf && Game.userButtons.All(b => b.interactable));
    }

    [Fact]
    public void StopEndsTheSpinAtOnce()
    {
        // Five cherries pay 40 at bet 1, so 1000 - 1 + 40 = 1039.
        Open(1000, Cherries);
        Do("spin", "stop");
        Assert.Equal(5, Slot.Stopped);
        Assert.Equal("1,039", Game.textGold.text);
        Assert.True(Game.SpinButton.activeSelf);
    }

    [Fact]
    public void LinesAndBetsStepAndWrapAtBothEnds()
    {
        Open(0);
        // Each entry lists the command, then lines, bet and total bet (lines × bet). Lines run 1
        // to 9 and bet 1 to 100. Stepping below the bottom wraps to the top, and stepping past the
        // top wraps to 1. "max" sets both tops: 9 × 100 = 900.
        string[] expected = { "line- 9 1 9", "line+ 1 1 1", "lines 2 1 2", "maxline 9 1 9", "lines 1 1 1",
            "bet- 1 100 100", "bet+ 1 1 1", "bet 1 2 2", "max 9 100 900" };
        foreach (string step in expected)
        {
            Do(step.Split(' ')[0]);
            Assert.Equal(step, step.Split(' ')[0] + " " + Game.textLine.text + " " + Game.textBet.text + " " + Game.textTotalBet.text);
        }
    }

    [Fact]
    public void NoGoldOpensTheShopAndABoughtPackCanBeSpunAndIsKept()
    {
        // With no gold the spin is refused: gold stays 0 and the shop opens, while the spin button
        // remains.
        Open(0);
        Do("spin");
        Assert.Equal(0f, Slot.Gold);
        Assert.True(Showing("Shop") && Game.SpinButton.activeSelf);
        Do("buy 50");
        Assert.False(Showing("Shop"));
        Assert.Equal(50f, PlayerPrefs.GetFloat("Gold"));
        Do("spin", "stop");
        Assert.Equal(49f, PlayerPrefs.GetFloat("Gold"));
        // Within one second both auto spins are counted (1 + 2 = 3), and auto spin switches itself
        // off.
        Do("max", "auto 2");
        Engine.Run(1);
        Assert.Equal(3, GameDataExample.GetGameCount());
        Assert.True(Game.SpinButton.activeSelf && !Game.isAutoSpinOn);
        Do("shop");
        Assert.True(Showing("Shop"));
        Assert.NotNull(scene.Execute("buy x"));
    }

    [Fact]
    public void WinDialogCountsUpClosesAndPlaysTheClipForTheWin()
    {
        Open(100000, Cherries);
        Do("spin", "stop");
        Assert.True(Showing("Win dialog"));
        // The label counts up toward the 40 won, so mid-count it lies between 1 and 39.
        Assert.InRange(float.Parse(Game.WinningLabel.text), 1, 39);
        Engine.Run(0.5f);
        Assert.Equal("40", Game.WinningLabel.text);
        Assert.Contains("Sound SmallWin", log.ToString());
        Engine.Run(2.1f);
        Assert.False(Showing("Win dialog"));
        // At maximum bet the same row wins enough to play the big win clip instead.
        Do("max", "spin", "stop");
        Assert.Contains("Sound BigWin", log.ToString());
    }

    [Fact]
    public void RotatorAndCardGameButtonsShowOnTheirThresholdsUntilPlayedTwiceToday()
    {
        // Today's date as the first space-separated part of DateTime.Today.ToString().
        string today = DateTime.Today.ToString().Split(' ')[0];
        // At 30 games both buttons show. Two rotator plays today hide the rotator button, but one
        // card game play keeps its button. At 20 games the Updates panel shows and the card game
        // button is hidden.
        PlayerPrefs.SetInt(GameDataExample.GameCount, 30);
        Open(0);
        Assert.True(Showing("Rotator wheel button") && Showing("Card game button"));
        GameDataExample.SetLastPlayDate(today);
        GameDataExample.AddToDayPlayIndex(2);
        GameDataExample.SetLastCardGamePlayDate(today);
        GameDataExample.AddToDayCardGamePlayIndex(1);
        Open(0);
        Assert.False(Showing("Rotator wheel button"));
        Assert.True(Showing("Card game button"));
        PlayerPrefs.SetInt(GameDataExample.GameCount, 20);
        Open(0);
        Assert.True(Showing("Updates"));
        Do("shop");
        Assert.False(Showing("Updates"));
        Assert.False(Showing("Card game button"));
    }

    /// <summary>
    /// Wins at one line and bet 1, paid from the left. A break at the third reel pays 0, and
    /// multipliers stack: five cherries pay 40, so Wild3X with Wild2X gives 40 × 3 × 2 = 240.
    /// </summary>
    [Theory]
    [InlineData("Wild,Cherry,Cherry,Lemon,Lemon", 5)]
    [InlineData("Cherry,Wild2X,Cherry,Cherry,Lemon", 30)]
    [InlineData("Cherry,Wild3X,Wild2X,Cherry,Cherry", 240)]
    [InlineData("Cherry,Cherry,Lemon,Cherry,Cherry", 0)]
    [InlineData("Wild,Wild2X,Wild,Wild,Wild", 2000)]
    public void LineWinsFollowRunsWildsAndMultipliers(string reels, float win)
    {
        Open(1000, reels);
        Do("spin", "stop");
        Assert.Equal(win, Slot.gameResult.GameWin);
        // "lines" raises the count to 2, and the rigged row pays on both lines, doubling the win.
        Do("lines", "spin", "stop");
        Assert.Equal(2 * win, Slot.gameResult.GameWin);
    }

    [Fact]
    public void FreeSpinsPlayOneAfterAnotherWithoutGold()
    {
        // Three FreeSpin symbols award the free spins; the reels are then re-rigged to cherries,
        // so each free spin wins 40.
        Open(1000, "FreeSpin,FreeSpin,FreeSpin,Lemon,Bell");
        Do("spin", "stop");
        int won = Slot.gameResult.NewFreeSpinCount;
        Assert.True(won > 0);
        Force(Cherries);
        // After 0.1 s the number won is shown, and 2 s later the first free spin is under way
        // without taking gold.
        Engine.Run(0.1f);
        Assert.Equal(won.ToString(), Game.FreeSpinTotalText.text);
        Engine.Run(2);
        Assert.Equal("Free Spin 1 of " + won, Game.textInfo.text);
        Assert.Equal(999f, Slot.Gold);
        Engine.Run(3 * won);
        Assert.Equal("", Game.textInfo.text);
        Assert.False(Slot.gameResult.InFreeSpin());
        // Each free spin adds 40 and counts as a game, on top of the first paid spin.
        Assert.Equal(999f + 40 * won, Slot.Gold);
        Assert.Equal(1 + won, GameDataExample.GetGameCount());
    }

    [Fact]
    public void SplashesRunAfterAWinAndEndAtOnceAfterNothing()
    {
        // A win starts one splash; spinning stays blocked until it ends, between 2.9 s and 3.2 s.
        Open(1000, Cherries);
        Do("spin", "stop");
        Assert.Equal(1, Slot.SplashCount[0]);
        Engine.Run(2.9f);
        Assert.False(Slot.Spinable());
        Engine.Run(0.3f);
        Assert.Equal(0, Slot.SplashCount[0]);
        Assert.True(Slot.Spinable());
        Force(Nothing);
        // A spin that wins nothing leaves the slot spinnable at once.
        Do("spin", "stop");
        Assert.True(Slot.Spinable());
    }

    [Fact]
    public void AutoSpinSpinsOnAfterEachWinDialogThenStops()
    {
        Open(1000, Cherries);
        Do("auto 3");
        Assert.Equal("3", Game.autoSpinText.text);
        Assert.Equal("Auto spin 3", Game.textInfo.text);
        Assert.False(Showing("Updates"));
        // On any frame that counts a new game, the win dialog must be hidden when the frame ends,
        // so no spin starts while it is open.
        for (int frame = 0; frame < 600; frame++)
        {
            int games = GameDataExample.GetGameCount();
            Engine.Frame();
            Assert.True(GameDataExample.GetGameCount() == games || !Showing("Win dialog"));
        }
        Assert.Equal(3, GameDataExample.GetGameCount());
        Assert.True(Game.userButtons.All(b => b.interactable));
        // "auto 0" slides the auto spin panel down and starts no further spin.
        Do("auto 0");
        Assert.True(Game.AutoSpinSliderPanel.GetComponent<Animation>().IsPlaying("SlideDown"));
        Assert.Equal(3, GameDataExample.GetGameCount());
        Assert.True(Game.userButtons.All(b => b.interactable));
    }

    [Fact]
    public void PayTableAndOptionsOpenAndClose()
    {
        Open(0);
        Do("paytable");
        // The pay table lists each symbol's 3-, 4- and 5-of-a-kind pays.
        Assert.Contains("Seven: 3x=50 4x=200 5x=1000", scene.Panels.Single(p => p.label == "Pay table").text.text);
        Do("close", "option");
        Assert.False(Showing("Pay table"));
        Assert.True(Showing("Options"));
        Do("close");
        Assert.False(Showing("Options"));
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        Open(0);
        // Escape shows the message and sets a nonzero uiState; cancel closes it without quitting,
        // and ok requests the quit.
        Do("esc");
        Assert.True(Showing("Message"));
        Assert.NotEqual(0, SceneSlotGame.uiState);
        Do("cancel");
        Assert.False(Showing("Message") || Engine.QuitRequested);
        Do("esc", "ok");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void DoubleGameAddsOrTakesTheWin()
    {
        Open(1000, Cherries);
        Do("spin", "stop", "double", "red");
        // The guess outcome varies, so gold above 1039 marks a right guess. A right guess doubles
        // the 40 win to 80, saving 999 + 80 = 1079, and a wrong one loses it, leaving 999.
        bool right = Slot.Gold > 1039;
        Assert.Equal(right ? 1079f : 999f, PlayerPrefs.GetFloat("Gold"));
        Assert.Equal(right ? "80" : "0", Game.textTotalWin.text);
    }

    [Fact]
    public void GoldAddShowsSavesAndCounts()
    {
        Open(10);
        Game.GoldAdd(90);
        // One frame after adding 90 to 10, the new 100 is shown, saved and returned as total gold.
        Engine.Frame();
        Assert.Equal("100", Game.textGold.text);
        Assert.Equal(100f, PlayerPrefs.GetFloat("Gold"));
        Assert.Equal(100f, Game.GetTotalGold());
    }
}
