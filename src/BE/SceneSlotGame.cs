/*
 * Runs the slot scene's UI around a SlotGame: buttons change lines and bets, start or stop spins,
 * buy gold and open the shop, paytable, option and double windows. A spin starts in OnButtonSpin,
 * which counts the game, calls Slot.Spin and, on success, saves the gold and locks the buttons.
 * OnSpinEnd, OnReelStop and the splash handlers then show the win, unlock the buttons and chain
 * further free spins. Update starts another spin whenever auto spin or a free spin round is on and
 * the slot is spinable. Gold is kept in both Slot.Gold and BESetting.Gold, copied across and saved
 * after each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace BE
{
    public class SceneSlotGame : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so the last scene object to wake is the one reached through the class.
        /// </summary>
        public static SceneSlotGame instance;


        /// <summary>
        /// Escape opens the quit prompt in Update only while this is 0.
        /// </summary>
        public static int uiState;

        /// <summary>
        /// Created in Start and bound to textTotalWin. UpdateUI and OnDoubleGameEnd point it at the
        /// current game win, and Update advances it every frame.
        /// </summary>
        public static BENumber Win;

        public SlotGame Slot;

        public Text textLine;
        public Text textBet;
        public Text textTotalBet;
        public Text textTotalWin;
        public Text textGold;
        public Text textInfo;

        /// <summary>
        /// Switched together by ButtonEnable. They stay locked while a spin runs or the auto spin
        /// panel is open.
        /// </summary>
        public List<Button> userButtons;

        public GameObject paytablePanel;
        public GameObject ShopPanel;
        public GameObject FreeSpinBackground;
        public Text FreeSpinTotalText;

        public GameObject SpinButton;
        public GameObject StopButton;

        public bool CanShowLevelBar;


        [Space(20)]
        public AudioClip SPINEND;
        public AudioClip BIGWIN;
        public AudioClip SMALLWIN;
        public AudioClip FREESPINWIN;
        public AudioClip BUTTONCLICK;

        /// <summary>
        /// The AudioSource on this object, fetched in Awake. PlayThisSound plays every clip through
        /// it at full volume.
        /// </summary>
        AudioSource audio;
        /// <summary>
        /// The rotator button shows only when the game count is a multiple of this, so it must not
        /// be zero, since integer modulo by zero throws.
        /// </summary>
        public int RotatorThreshold;

        public GameObject RotatorButton;

        /// <summary>
        /// Same rule as RotatorThreshold, for the card game button.
        /// </summary>
        public int CardGameThreshold;

        public GameObject CardGameButton;

        int spinCounterForAds;

        public GameObject UpdatesPanel;
       
        [Space(20)]
        public GameObject WinningDialogBox;
        public Text WinningLabel;
        public GameObject WinningParticle;

        /// <summary>
        /// Guards ShowWinningDialog, so a second win cannot start another count-up until
        /// CloseWinningDialog clears it.
        /// </summary>
        bool isShowingWinning;

        public GameObject AutoSpinSliderPanel;

        public Text autoSpinText;
        public Slider autoSpinSlider;

        /// <summary>
        /// While true, Update starts a new spin whenever Slot.Spinable() returns true.
        /// FalseAutospin clears it.
        /// </summary>
        public bool isAutoSpinOn;
        /// <summary>
        /// Remaining auto spins. It is set from the slider and decremented on each successful spin.
        /// </summary>
        int autoSpinCounter;
        /// <summary>
        /// Level data is set up and the instance published in Awake, which Unity runs before any
        /// Start in the scene, so Start code can rely on both.
        /// </summary>
        void Awake()
        {
            GameDataExample.SetUpLevels();
            audio = GetComponent<AudioSource>();
            instance = this;
        }

        public void PlayThisSound(AudioClip clip)
        {
            audio.PlayOneShot(clip, 1f);

        }

        /// <summary>
        /// The rotator and card buttons are decided first from the saved game count. Then the slot
        /// takes the saved gold, the win counter is built at 0 and the labels are refreshed.
        /// </summary>
        void Start()
        {
            ActivateRotatorWheel();
            ActivateCardGame();
			
			Debug.Log(GameDataExample.GetGameCount() % RotatorThreshold);
            BESetting.Gold.AddUIText(textGold);

            Win = new BENumber (BENumber.IncType.VALUE,"#,##0", 0f, 10000000000f, 0);
            Win.AddUIText (textTotalWin);
           
            autoSpinCounter = 0;
            // The slot starts from the saved target value, so both balances begin equal.
            Slot.Gold = (float)BESetting.Gold.Target ();
            Win.ChangeTo (0);

            UpdateUI ();
            textInfo.text = "";

        }

        public float GetTotalGold() {
            return Slot.GetGold();
        }

       

        public void closePaytable()
        {
            PlayThisSound(BUTTONCLICK);
            paytablePanel.SetActive(false);

        }


        void Update()
        {

            // The updates panel is visible only when the shop is closed and auto spin is off.
            UpdatesPanel.SetActive(!ShopPanel.activeInHierarchy & !isAutoSpinOn);
            // Exit Program
            if (uiState == 0) {
                if (Input.GetKeyDown (KeyCode.Escape)) {
                    // MessageQuitResult receives the chosen button.
                    UISGMessage.Show ("Quit", "Do you want to quit this program ?", MsgType.OkCancel, MessageQuitResult);
                }
            }

            Win.Update ();
            // Auto spin and free spins chain here: on any frame where the slot reports it can
            // spin, the next spin starts.
            if (isAutoSpinOn || Slot.gameResult.InFreeSpin())
            {
                if (Slot.Spinable())
                {
                    OnButtonSpin();
                }
            }
           
        }

        /// <summary>
        /// Adds the pack as a delta to the saved gold, copies the resulting target into the slot
        /// and saves before closing the shop. For example, 5000 gold plus a 1000 pack leaves both
        /// at 6000.
        /// </summary>
        public void BuyCoinsPack(int shopValue)
        {

            BESetting.Gold.ChangeDelta(shopValue);
            Slot.Gold = (float)BESetting.Gold.Target ();
            BESetting.Save();

            ShopPanel.SetActive(false);
        }


        // 결과창 처리
        public void MessageQuitResult(int value) {
            // Only 0 quits; any other result leaves the game running.
            if (value == 0) {
                Application.Quit ();
            }
        }

        // 상점 패널 창 열기
        public void OnButtonShop() {

            PlayThisSound(BUTTONCLICK);

            UISGShop.Show ();
        }

        public void OnButtonOption() {
            BEAudioManager.SoundPlay (0);
            UISGOption.Show ();
        }

        // 페이블 창 열수 있는 곳

        public void OnButtonPayTable() {
            BEAudioManager.SoundPlay (0);
            UISGPayTable.Show (Slot);
        }

      

    



        // 최대라인 버튼을 누르면 라인수 계산하
        public void MaxButtonClick()
        {
            PlayThisSound(BUTTONCLICK);

            // Line is set to the count of defined lines. Bet is used as an index into BetTable, so
            // Count - 1 picks its last entry.
            Slot.LineSet(Slot.Lines.Count);
            Slot.BetSet(Slot.BetTable.Count - 1);
            UpdateUI();
        }

        public void OnButtonMaxLine() {
            BEAudioManager.SoundPlay (0);
            Slot.LineSet(Slot.Lines.Count);
            UpdateUI ();
        }

        public void OnButtonLines() {
            BEAudioManager.SoundPlay (0);
            // Passes Line + 1 unchecked, leaving any upper limit to LineSet.
            Slot.LineSet(Slot.Line + 1);
            UpdateUI ();
        }


        // Line+1버튼을 눌렀을 때, slot.line+1처리를 함
        public void LinesPlusButton() {
            PlayThisSound(BUTTONCLICK);
            Slot.LineSet(Slot.Line+1);
            UpdateUI ();
        }

        // Line-1버튼을 눌러서 slot.line-1변경
        public void LinesMinusButton(){
            PlayThisSound(BUTTONCLICK);
            // Passes Line - 1 unchecked, leaving any lower limit to LineSet.
            Slot.LineSet(Slot.Line-1);
            UpdateUI ();
        }




        /// <summary>
        /// Same step as BetPlusButton, but it plays the audio manager's sound 0 instead of the
        /// click clip.
        /// </summary>
        public void OnButtonBet() {
            BEAudioManager.SoundPlay (0);
            Slot.BetSet(Slot.Bet + 1);
            UpdateUI ();
        }

        public void BetPlusButton(){
            PlayThisSound(BUTTONCLICK);
            Slot.BetSet(Slot.Bet+1);
            UpdateUI ();
        }

        public void BetMinusButton(){
            PlayThisSound(BUTTONCLICK);
            Slot.BetSet(Slot.Bet-1);
            UpdateUI ();
        }
        /// <summary>
        /// Opens the count-up dialog once per win. Wins above 1000 play BIGWIN, others SMALLWIN,
        /// and the free spin background is hidden.
        /// </summary>
        public void ShowWinningDialog(float wonAmount)
        {
            if (!isShowingWinning)
            {
                WinningParticle.SetActive(true);
                FreeSpinBackground.SetActive(false);
                if (wonAmount > 1000)
                {
                    PlayThisSound(BIGWIN);
                }
                else
                {
                    PlayThisSound (SMALLWIN);
                }
                isShowingWinning = true;
                WinningDialogBox.SetActive(true);
                StartCoroutine(ShowingWinningDialog(wonAmount));

                
            }
        }
       
        /// <summary>
        /// Counts the label up at twice the won amount per second, so it reaches the total in about
        /// half a second. For example, a win of 400 at 60 fps adds about 13.3 a frame and ends
        /// after about 30 frames, once the truncated value passes 400.
        /// </summary>
        IEnumerator ShowingWinningDialog(float wonAmount)
        {
            float tempAmount = 0;
            while ((int)tempAmount <= wonAmount)
            {
                tempAmount += (Time.deltaTime * wonAmount*2);
                WinningLabel.text = tempAmount.ToString("0");

                yield return null;
            }
            // The loop overshoots, so the exact amount is written last, and the dialog closes two
            // seconds later.
            WinningLabel.text = wonAmount.ToString("0");
            Invoke("CloseWinningDialog", 2);
            yield return null;
        }
        /// <summary>
        /// Also clears Slot.InSplashShow and the isShowingWinning guard, letting the next win open
        /// the dialog again.
        /// </summary>
        void CloseWinningDialog()
        {
            WinningParticle.SetActive(false);
            Slot.InSplashShow = false;
            isShowingWinning = false;
            WinningDialogBox.SetActive(false);
        }

        #region Double System

        /// <summary>
        /// Asks the slot to stop and swaps the stop button back to spin at once.
        /// </summary>
        public void StopSpinningButton() {
            Slot.StopSpin();
            ChangeSpinButtonStatus(true);
        }
        public void OnButtonDouble() {
            BEAudioManager.SoundPlay (0);
            UIDoubleGame.Show (Slot.gameResult.GameWin);
        }

        #endregion
        // Spin 버튼, Stop 버튼 변경
        void ChangeSpinButtonStatus(bool status)
        {
            SpinButton.SetActive(status);
            StopButton.SetActive(!status);
        }

        // Gold 추가함
        public void GoldAdd(int G){
            // Slot holds the live balance; the saved setting is then set to it and written.
            Slot.AddToGold (G);
            BESetting.Gold.ChangeTo (Slot.Gold);
            BESetting.Save ();
        }

        /// <summary>
        /// The date is the part of today's DateTime string before the first space, so its form
        /// follows the current culture. If it matches the stored last play date and two or more
        /// plays are recorded for it, the button stays hidden. Otherwise it shows only when the
        /// game count is a multiple of RotatorThreshold, e.g. count 30 with threshold 10.
        /// </summary>
        void ActivateRotatorWheel()
        {
            string todaysDate = System.DateTime.Today.ToString().Split(' ')[0];

            bool CanBecomeActive = true;
            if (todaysDate == GameDataExample.GetLastPlayDate () && GameDataExample.GetDayPlayIndex () >= 2) {
                Debug.Log ("Date");
                CanBecomeActive = false;
                Debug.Log ("Recoil From here");
            }


            RotatorButton.SetActive (GameDataExample.GetGameCount () % RotatorThreshold == 0 & CanBecomeActive);
        }

        /// <summary>
        /// Same rule as ActivateRotatorWheel, using the card game's own date, daily play index and
        /// CardGameThreshold.
        /// </summary>
        void ActivateCardGame()
        {
            string todaysDate = System.DateTime.Today.ToString().Split(' ')[0];
            bool CanBecomeActive = true;
            if (todaysDate == GameDataExample.GetLastCardGamePlayDate () && GameDataExample.GetCardGameDayPlayIndex () >= 2) {
                Debug.Log ("Date");
                CanBecomeActive = false;
                Debug.Log ("Recoil From here");
            }
            CardGameButton.SetActive (GameDataExample.GetGameCount () % CardGameThreshold == 0 & CanBecomeActive);
        }

        // OnSpin버튼을 처리하는 함수
        public void OnButtonSpin(){
            Debug.Log("OnButtonSpin" + Slot.Gold);
            // The game count rises on every attempt, including one refused for lack of gold, which
            // moves the rotator and card game thresholds.
            GameDataExample.AddToGameCount (1);
			Debug.Log(GameDataExample.GetGameCount() % RotatorThreshold);

            PlayThisSound(BUTTONCLICK);
            BEAudioManager.SoundPlay (0);

            SlotGame.instance.InSplashShow = false;
            ChangeSpinButtonStatus (false);
                SlotReturnCode ret = Slot.Spin ();
            Debug.Log("OnButtonSpinF" + Slot.Gold);

                // UpdateUI unlocks all buttons, so ButtonEnable(false) must come after it to keep
                // them locked during the spin. The post-spin gold is saved at once.
                if (ret == SlotReturnCode.Success) {
                spinCounterForAds++;
                    UpdateUI ();
                ButtonEnable (false);
                   BESetting.Gold.ChangeTo (Slot.Gold);
			    BESetting.Save ();
                Debug.Log ("Yeah");

                if (!Slot.gameResult.InFreeSpin () && !isAutoSpinOn) {
                    textInfo.text = "";

                }
                if (Slot.gameResult.InFreeSpin ()) {
                    textInfo.text = "Free Spin " + Slot.gameResult.FreeSpinCount.ToString () + " of " + Slot.gameResult.FreeSpinTotalCount.ToString ();

                }

                // Shows the remaining auto spins, then counts down. Auto spin is switched off as the
                // counter reaches 0, so no further spin starts.
                if (isAutoSpinOn&&autoSpinCounter>=1) {
                    textInfo.text = "Auto spin " + autoSpinCounter.ToString ();
                    autoSpinCounter--;
                    if (autoSpinCounter < 1)
                    {
                        FalseAutospin();
                    }
                }
                else if ( autoSpinCounter < 1)
                {
                    autoSpinCounter = 0;
                    FalseAutospin();
                }

                else
                {
                    // Auto spin is off but a count remains, and the info line is cleared.
                    textInfo.text = "";
                }
                }
                else
                {
                    if (SlotReturnCode.NoGold == ret) {
                        // A spin refused for lack of gold ends auto spin, gives back the spin button and
                        // the other buttons, and opens the shop.
                        FalseAutospin();
                        ChangeSpinButtonStatus (true);
                        ButtonEnable (true);
                        ShopPanel.SetActive (true);
                    }
                }
        }

        /// <summary>
        /// Turns auto spin off and cancels any pending Invoke of this method.
        /// </summary>
        void FalseAutospin()
        {
            
            isAutoSpinOn = false;
            CancelInvoke("FalseAutospin");
        }
        /// <summary>
        /// The buttons stay locked until AutoSpinPanelOkButton closes the panel.
        /// </summary>
        public void OpenAutoSpinPanel()
        {
            ButtonEnable(false);
            AutoSpinSliderPanel.GetComponent<Animation>().Play("SlideUp");
        }

        public void GoToHome()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so ShowMenuReturn is called unless
            // RemoveAds was saved as non-zero. Build index 1 is loaded either way.
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ChartboostBehavior.Instanse.ShowMenuReturn();
            }
                
            SceneManager.LoadScene(1);
        }

        /// <summary>
        /// A slider value above zero, truncated to int, becomes the spin count and starts the first
        /// spin at once. Zero just slides the panel down and unlocks the buttons.
        /// </summary>
        public void AutoSpinPanelOkButton()
        {
            if (autoSpinSlider.value > 0)
            {
                autoSpinCounter = (int)autoSpinSlider.value;
                isAutoSpinOn = true;
                
                AutoSpinSliderPanel.GetComponent<Animation>().Play("SlideDown");
                OnButtonSpin();
                
            }
            else
            {
                AutoSpinSliderPanel.GetComponent<Animation>().Play("SlideDown");
                ButtonEnable(true);
            }
        }


        public void OnUpdateAutospinValues()
        {
            autoSpinText.text = autoSpinSlider.value.ToString();
        }

        public void AutoSpinToggled(bool value)
        {
            BEAudioManager.SoundPlay (0);
        }

        // UI 업데이트
        public void UpdateUI(){
            textLine.text = Slot.Line.ToString();
            textBet.text = Slot.RealBet.ToString();
            textTotalBet.text = Slot.TotalBet.ToString();

            Win.ChangeTo (Slot.gameResult.GameWin);
            ButtonEnable (true);
        }

        // 버튼 비 활성화함
        public void ButtonEnable(bool bEnable){
            for (int i=0;i<userButtons.Count ; i++) {
                userButtons [i].interactable = bEnable;
            }
        }


        // DoubleGame종료
        public void OnDoubleGameEnd(float delta) {
            Slot.Gold += delta;
            BESetting.Gold.ChangeTo (Slot.Gold);
            BESetting.Save ();
            Slot.gameResult.GameWin += delta;
            Win.ChangeTo (Slot.gameResult.GameWin);
        }


        // 각 터급이 멈출때 마다 처리하는 부분
        public void OnReelStop(int value){
            PlayThisSound(SPINEND);
        }

        // 회전이 끝났을 때 처리
        public void OnSpinEnd(){

            ActivateRotatorWheel();
            ActivateCardGame();

            if (PlayerPrefs.GetInt("RemoveAds")==0)
            {
                ChartboostBehavior.Instanse.ShowEndSpin();
            }


                if (Slot.gameResult.GameWin > 0) {
				ShowWinningDialog (Slot.gameResult.GameWin);
                GameDataExample.AddToWins(1);
            }
            UpdateUI();
            BESetting.Gold.ChangeTo (Slot.Gold);
			BESetting.Save ();
            ChangeSpinButtonStatus(true);
           
            // 만약 프리 스핀 중이면 FreeSpin계속 실행함
                if (Slot.gameResult.InFreeSpin() && Slot.gameResult.FreeSpinCount > 0)
                {
                    OnButtonSpin();
                }
                else
                {
                textInfo.text = "";
                
            }
        }

        /// <summary>
        /// Shows the accumulated free spin total for two seconds; StartFreespin then hides it and
        /// spins.
        /// </summary>
        public void ShowFreeSpinWindow()
        {
            FreeSpinBackground.SetActive(true);
            FreeSpinTotalText.text = SlotGame.instance.gameResult.FreeSpinAccumCount.ToString();
            Invoke("StartFreespin",2);
        }

        public void OnSplashShow(int value) {

            // Only splash value 3 opens the free spin window, here with the newly awarded count
            // rather than the accumulated one.
            if (value == 3)
            {
                FreeSpinBackground.SetActive(true);
                FreeSpinTotalText.text = SlotGame.instance.gameResult.NewFreeSpinCount.ToString();
                Invoke("StartFreespin",2);
            }
        }
        void StartFreespin()
        {
            FreeSpinBackground.SetActive(false);
            OnButtonSpin();
        }
        // 슬롯 밖으로 사라지는것을 관리함
        public void OnSplashHide(int value) {
            StartCoroutine (SlotSplashHide (value, 0.5f));
        }
        /// <summary>
        /// Outside free spins, the info line is cleared and the buttons unlocked; during free
        /// spins, the progress is shown instead.
        /// </summary>
        public void OnSplashEnd() {
            if (Slot.gameResult.InFreeSpin ()) {
                textInfo.text = "Free Spin " + Slot.gameResult.FreeSpinCount.ToString () + " of " + Slot.gameResult.FreeSpinTotalCount.ToString ();
            } else {
                textInfo.text = "";
                ButtonEnable (true);
            }
        }
        // splash 지우는 효과넣음
        public IEnumerator SlotSplashHide(int value,float fDelay){
            if (fDelay > 0.01f)
                yield return new WaitForSeconds (fDelay);

            Slot.SplashCount [value] = 0;
            Slot.SplashActive++;

            Slot.InSplashShow = false;

        }
    }
}
