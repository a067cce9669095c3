/*
 * Builds the intro and slot scenes from bare objects and components, then drives the slot scene
 * from typed commands. Each builder clears the engine and creates every behaviour before
 * Engine.Play, so each Awake runs with its fields already wired. Buttons are kept by name and
 * hidden panels by label. Execute checks that a command's button is interactable or its panel is
 * showing, runs the game's handler, then one frame. Screen turns the labels, the reel window and
 * the open panels back into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BE;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Builds the scenes as the game's scene files would and turns typed commands into the slot
    /// screen's button presses.
    /// </summary>
    public class Scenes
    {
        public SceneSlotGame Game;
        /// <summary>
        /// Keyed by the GameObject names, which are the words Press receives; "Pay table" is also a
        /// panel label, but buttons and panels are kept in separate collections.
        /// </summary>
        public Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
        public List<(string label, GameObject panel, Text text)> Panels = new List<(string, GameObject, Text)>();

        public static SceneIntro Intro()
        {
            Engine.Clear();
            SceneIntro intro = new GameObject("Intro").AddComponent<SceneIntro>();
            intro.Logo = new GameObject("Logo").AddComponent<CanvasGroup>();
            Engine.Play();
            return intro;
        }

        public static Scenes Slot()
        {
            // Clearing also empties LoadRequests, so the host's loop does not rebuild this scene
            // on its next pass unless a new load is asked for.
            Engine.Clear();
            Scenes scene = new Scenes();
            GameObject root = new GameObject("SceneSlotGame");
            root.AddComponent<AudioSource>();
            SceneSlotGame game = scene.Game = root.AddComponent<SceneSlotGame>();
            new GameObject("Setting").AddComponent<BESetting>();
            GameObject audio = new GameObject("AudioManager");
            audio.AddComponent<AudioSource>();
            // Clip 0 is the click that BEAudioManager.SoundPlay(0) plays, through the AudioSource
            // added just above.
            audio.AddComponent<BEAudioManager>().clips = new AudioClip[] { Clip("ButtonClick") };
            game.Slot = new GameObject("SlotGame").AddComponent<SlotGame>();

            game.textLine = Label("Line");
            game.textBet = Label("Bet");
            game.textTotalBet = Label("TotalBet");
            game.textTotalWin = Label("Win");
            game.textGold = Label("Gold");
            game.textInfo = Label("Info");
            game.SPINEND = Clip("SpinEnd");
            game.BIGWIN = Clip("BigWin");
            game.SMALLWIN = Clip("SmallWin");
            game.FREESPINWIN = Clip("FreeSpinWin");
            game.BUTTONCLICK = Clip("ButtonClick");
            game.RotatorThreshold = 10;
            game.CardGameThreshold = 15;

            // The game's list and the dictionary hold the same Button objects, so a change to
            // interactable made through either is what Press checks.
            game.userButtons = new List<Button>();
            foreach (string name in new[] { "Spin", "Lines", "Bet", "Max", "Auto", "Shop", "Pay table", "Option", "Double", "Home" })
            {
                Button button = new GameObject(name).AddComponent<Button>();
                game.userButtons.Add(button);
                scene.Buttons[name] = button;
            }
            game.SpinButton = scene.Buttons["Spin"].gameObject;
            // The stop control is a panel rather than a Button, so "stop" is accepted only while
            // that panel is active.
            game.StopButton = scene.Panel("Stop button", null);

            game.ShopPanel = scene.Panel("Shop", null);
            // Each panel's component is added before Engine.Play, so its Awake stores the static
            // instance that its Show uses.
            game.ShopPanel.AddComponent<UISGShop>();
            Text payTableList = Label("PayTableList");
            game.paytablePanel = scene.Panel("Pay table", payTableList);
            game.paytablePanel.AddComponent<UISGPayTable>().textList = payTableList;
            scene.Panel("Options", null).AddComponent<UISGOption>();
            Text messageText = Label("MessageText");
            // The body label is both the panel's text for Screen and the dialog's textMessage; the
            // title is never printed.
            UISGMessage message = scene.Panel("Message", messageText).AddComponent<UISGMessage>();
            message.textTitle = Label("MessageTitle");
            message.textMessage = messageText;
            scene.Panel("Double game", null).AddComponent<UIDoubleGame>();
            game.FreeSpinBackground = scene.Panel("Free spins won", game.FreeSpinTotalText = Label("FreeSpinTotal"));
            game.WinningDialogBox = scene.Panel("Win dialog", game.WinningLabel = Label("WinningLabel"));
            game.WinningParticle = new GameObject("WinningParticle");
            game.RotatorButton = scene.Panel("Rotator wheel button", null);
            game.CardGameButton = scene.Panel("Card game button", null);
            game.UpdatesPanel = scene.Panel("Updates", null);
            // Not made through Panel, so its active flag is never listed; Screen reports it while
            // the last clip its Animation played is SlideUp.
            game.AutoSpinSliderPanel = new GameObject("AutoSpinPanel");
            game.AutoSpinSliderPanel.AddComponent<Animation>();
            game.autoSpinText = Label("AutoSpinText");
            game.autoSpinSlider = new GameObject("AutoSpinSlider").AddComponent<Slider>();

            // Awake runs on every behaviour in creation order, then one frame runs Start and
            // Update before the host prints the first screen.
            Engine.Play();
            Engine.Frame();
            return scene;
        }

        static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        static Text Label(string name)
        {
            return new GameObject(name).AddComponent<Text>();
        }

        GameObject Panel(string label, Text text)
        {
            GameObject panel = new GameObject(label);
            // Panels start hidden; while inactive, their behaviours get no Start or Update from
            // Engine.Frame.
            panel.SetActive(false);
            Panels.Add((label, panel, text));
            return panel;
        }

        T Find<T>(string label) where T : class
        {
            return Panels.First(p => p.label == label).panel.GetComponent<T>();
        }

        bool IsOpen(string label)
        {
            return Panels.Any(p => p.label == label && p.panel.activeSelf);
        }

        // Runs one command and a frame after it; answers null, or why nothing was done.
        public string Execute(string line)
        {
            // Empty entries are dropped, so extra spaces are harmless; an empty line gives no
            // words and fails the count check.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault() ?? "";
            float number = 0;
            bool takesNumber = command == "auto" || command == "buy" || command == "wait";
            // A number command needs exactly one non-negative float argument, and every other
            // command takes none: "wait 2" passes, while "spin 3" and "wait -1" are unknown.
            if (words.Length != (takesNumber ? 2 : 1) || takesNumber && !(float.TryParse(words[1], out number) && number >= 0))
                return "Unknown command: " + line;
            SceneSlotGame game = Game;
            switch (command)
            {
                case "spin": return Press("Spin", game.OnButtonSpin);
                case "stop": return When("Stop button", game.StopSpinningButton);
                case "line+": return Press("Lines", game.LinesPlusButton);
                case "line-": return Press("Lines", game.LinesMinusButton);
                case "lines": return Press("Lines", game.OnButtonLines);
                case "maxline": return Press("Lines", game.OnButtonMaxLine);
                case "bet+": return Press("Bet", game.BetPlusButton);
                case "bet-": return Press("Bet", game.BetMinusButton);
                case "bet": return Press("Bet", game.OnButtonBet);
                case "max": return Press("Max", game.MaxButtonClick);
                case "auto":
                    return Press("Auto", () =>
                    {
                        // Opens the panel, sets the slider, lets the game read the value and
                        // confirms, all before the single frame Act runs.
                        game.OpenAutoSpinPanel();
                        game.autoSpinSlider.value = number;
                        game.OnUpdateAutospinValues();
                        game.AutoSpinPanelOkButton();
                    });
                case "shop": return Press("Shop", game.OnButtonShop);
                // The number is truncated, so "buy 2.7" buys pack 2.
                case "buy": return When("Shop", () => game.BuyCoinsPack((int)number));
                case "paytable": return Press("Pay table", game.OnButtonPayTable);
                case "close":
                    // The pay table takes precedence; otherwise "close" goes to the options panel,
                    // or reports that none is showing.
                    return IsOpen("Pay table") ? When("Pay table", game.closePaytable) : When("Options", Find<UISGOption>("Options").OnButtonClose);
                case "option": return Press("Option", game.OnButtonOption);
                case "double": return Press("Double", game.OnButtonDouble);
                case "red": return When("Double game", () => Find<UIDoubleGame>("Double game").OnButtonColor(0));
                case "black": return When("Double game", () => Find<UIDoubleGame>("Double game").OnButtonColor(1));
                // Not tied to any button or panel: the key stays down for the frame Act runs, then
                // Engine.Frame clears it.
                case "esc": return Act(() => Input.Press(KeyCode.Escape));
                case "ok": return When("Message", Find<UISGMessage>("Message").OnButtonOk);
                case "cancel": return When("Message", Find<UISGMessage>("Message").OnButtonCancel);
                case "home": return Press("Home", game.GoToHome);
                // Runs seconds divided by the frame time, rounded, plus Act's own frame: "wait 1"
                // is 30 frames and one more, 31 in all.
                case "wait": return Act(() => Engine.Run(number));
            }
            return "Unknown command: " + line;
        }

        string Press(string button, Action action)
        {
            // A refused command returns before Act, so no frame passes; a name missing from
            // Buttons would throw.
            if (!Buttons[button].interactable)
                return "The " + button + " button is disabled now.";
            return Act(action);
        }

        string When(string label, Action action)
        {
            if (!IsOpen(label))
                return "No " + label + " is showing.";
            return Act(action);
        }

        static string Act(Action action)
        {
            action();
            // The frame lets Update, due Invokes and coroutines react before Screen is read; null
            // tells the host to print the screen.
            Engine.Frame();
            return null;
        }

        public string Screen()
        {
            SceneSlotGame game = Game;
            SlotGame slot = game.Slot;
            string screen = "Line " + game.textLine.text + " | Bet " + game.textBet.text + " | Total bet " + game.textTotalBet.text
                + " | Win " + game.textTotalWin.text + " | Gold " + game.textGold.text + "\nInfo: " + game.textInfo.text + "\n";
            for (int row = 0; row < SlotGame.Rows; row++)
            {
                for (int reel = 0; reel < SlotGame.Reels; reel++)
                    screen += (reel < slot.Stopped ? slot.Window[reel, row]?.prfab.name ?? "" : "~~~~").PadRight(10);
                screen += "\n";
            }
            IEnumerable<string> open = Panels.Where(p => p.panel.activeSelf).Select(p => p.label + (p.text == null ? "" : ": " + p.text.text));
            if (game.AutoSpinSliderPanel.GetComponent<Animation>().IsPlaying("SlideUp"))
                open = open.Append("Auto spin panel: " + game.autoSpinText.text);
            return screen + "Showing: " + string.Join(" | ", open);
        }
    }
}
