/*
 * Drives a pool game's menu flow. Most Call… methods run HideAllScreen, turn on one screen, fill
 * it from PropertiesManager data and PlayerPrefs, and set the top bar through SetTopBarProps. Each
 * records its screen in gameController.screen, which PressBackButton and CancelQuit read to pick
 * the next screen. The GameController flags quitCalled, fromPauseMenu and pauseSettings carry
 * state between the quit dialog, the pause menu and settings. Time.timeScale is set to 0 while
 * paused or quitting and back to 1 when leaving. During a match, SetInGameUI and SetPottedBalls
 * fill names, avatars, prize, table sprites and the potted-ball rows from BallManager's lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{

    /// <summary>
    /// Menu backdrop: turned on by the main menu, tournament round and settings entry methods, and
    /// off in CallGame and CallPauseMenu. HideAllScreen never touches it.
    /// </summary>
    public GameObject backGround;
    /// <summary>
    /// Shown by every SetTopBarProps call and hidden only by CallGame; HideAllScreen leaves it as
    /// it is.
    /// </summary>
    public GameObject topBar;
    /// <summary>
    /// Hidden by HideAllScreen and shown again only through TurnOnInGameUI, which the match, pause
    /// and result screens call.
    /// </summary>
    public GameObject inGameTopBar;

    [Header("Controllers")]
    public WheelSpin wheelSpin;

    /// <summary>
    /// Both snaps are sent back to their first item each time their selection screen is entered.
    /// </summary>
    public ScrollRectSnap scrollRectSnapTournament;
    public ScrollRectSnap scrollRectSnap1vs1;

    [Header("Screens")]
    public GameObject screenMainMenu;
    public GameObject screenSpinAndWin;
    public GameObject screenHiLo;
    public GameObject screenTournamentSelection;
    public GameObject screen1VS1Selection;
    public GameObject screenProfile;
    public GameObject screenCueShop;
    public GameObject screenTournamentRound;
    public GameObject screenInGame;
    public GameObject screenWinLost;
    public GameObject screenAvatarSelect;
    public GameObject screenSettings;
    public GameObject screenTournamentWinLost;
    public GameObject screenPauseMenu;
    public GameObject screenQuit;
    public GameObject screenInstructions;
    /// <summary>
    /// Backdrop shown only behind the quit dialog. It is hidden by QuitApplication, by CancelQuit,
    /// and by PressBackButton when no quit is pending.
    /// </summary>
    public GameObject screenBackground2;

    [Header("TopBar elements")]
    public Text topBarText;
    public Text topBarCoins;

    [Header("Main Menu elements")]
    public Text playerName;
    public Image playerAvatar;

    [Header("Tournament select elements")]
    public List<GameObject> windows;

    [Header("HI LO elements")]
    public HiLoScript hiloScript;

    [Header("1VS1 select elements")]
    public List<GameObject> windows2;

    [Header("Profile elements")]
    public List<Image> trophies;
    public Text playerNameProfile;
    public Image avatarImg;
    public Text cueName;
    public Image cueImg;
    public Text gamesWonText;
    public Text winPercentageText;
    public Text tournamentsText;
    public Text ballsPottedText;
    public Text winStreakText;
    public Text totalWinningsText;

    [Header("Cue shop elements")]
    public List<GameObject> cueWindows;

    [Header("Avatar selection elements")]
    public List<GameObject> avatarWindows;



    [Header("Ingame elements")]
    public Text playerInGameName;
    public Text aiName;
    public Image playerInGameAvatar;
    public Image aiAvatar;
    public Text casinoPrice;
    /// <summary>
    /// HidePottedBalls indexes aiBallsImg using playerBallsImg's count, so aiBallsImg needs at
    /// least as many entries.
    /// </summary>
    public List<Image> playerBallsImg;
    public List<Image> aiBallsImg;

    /// <summary>
    /// The four renderers in each of these groups always receive the same sprite in SetInGameUI.
    /// </summary>
    public SpriteRenderer tableBg1;
    public SpriteRenderer tableBg2;
    public SpriteRenderer tableBg3;
    public SpriteRenderer tableBg4;

    public SpriteRenderer table1;
    public SpriteRenderer table2;
    public SpriteRenderer table3;
    public SpriteRenderer table4;

    public SpriteRenderer gameBackground1;
    public SpriteRenderer gameBackground2;
    public SpriteRenderer gameBackground3;
    public SpriteRenderer gameBackground4;



    [Header("Win/Lost screen elements")]
    public Text winText;
    public Text prizeText;
    public Image cityImage;
    public Image avatarImage;
    public Button rematchBtn;


    [Header("Tournament Win/Lost screen elements")]
    public Text tournamentWinText;
    public Text tournamentPrizeText;
    public Image tournamentCityImage;
    public Image tournamentAvtarImage;


    [Header("Tournament round screen elements")]
    public Text ribbonText;
    public Text player1AvatarName;
    public Text player2AvatarName;
    public Image player1Img;
    public Image player2Img;

    [Header("Settings screen elements")]
    public Image soundIcon;
    public Image musicIcon;

    [Header("Controller")]
    public ScrollRect instructionScroll;
    /// <summary>
    /// Captured once in Start and restored in CallInstructions, so the instructions always reopen
    /// at their starting scroll.
    /// </summary>
    private Vector3 instructionScrollPosition;

    [Header ("Managers")]
    public PropertiesManager propertiesManager;
    public BallManager ballManager;
    public LString textManager;

    [Header("Controller")]
    public GameController gameController;
    public SoundController soundController;

    // Use this for initialization
    void Start()
    {
        // LoadResources runs before CallMainScreen because the main menu reads avatarNames and
        // bigAvatarSprites from PropertiesManager.
        HideAllScreen();
        propertiesManager.LoadResources();

        CallMainScreen();
        backGround.SetActive(true);
        instructionScrollPosition = instructionScroll.normalizedPosition;
    }

    /// <summary>
    /// Only the spin wheel and Hi-Lo panels are spared while quitCalled is set, so they stay
    /// visible under the quit dialog and can be resumed as they were. backGround and topBar are not
    /// touched here.
    /// </summary>
    public void HideAllScreen()
    {
        screenMainMenu.SetActive(false);

        if (!gameController.quitCalled)
        {
            screenSpinAndWin.SetActive(false);
            screenHiLo.SetActive(false);
        }

        screenTournamentSelection.SetActive(false);
        screenProfile.SetActive(false);
        screenCueShop.SetActive(false);
        screenTournamentRound.SetActive(false);
        screenInGame.SetActive(false);
        screenWinLost.SetActive(false);
        screen1VS1Selection.SetActive(false);
        screenAvatarSelect.SetActive(false);
        screenSettings.SetActive(false);
        screenTournamentWinLost.SetActive(false);
        screenPauseMenu.SetActive(false);
        screenQuit.SetActive(false);
        screenInstructions.SetActive(false);
        screenBackground2.SetActive(false);

        inGameTopBar.SetActive(false);

    }

    public void CallInstructions()
    {

        HideAllScreen();
        // Restores the scroll captured in Start before the panel is shown.
        instructionScroll.normalizedPosition = instructionScrollPosition;
        screenInstructions.SetActive(true);

        SetTopBarProps(LString.GetString(LString.INSTRUCTIONS));
        gameController.screen = GameController.screenInstructions;
    }

    public void CallMainScreen()
    {

        // Set first, but CallPauseMenu overwrites it when the pause branch below is taken.
        gameController.screen = GameController.screenMainMenu;

        // When settings was opened from the pause menu, a request for the main menu returns to the
        // pause menu instead. pauseSettings is cleared so the next request really reaches the main
        // menu.
        if (gameController.fromPauseMenu == true && gameController.pauseSettings == true)
        {
            CallPauseMenu();
            gameController.pauseSettings = false;
            return;
        }


        HideAllScreen();
        screenMainMenu.SetActive(true);
        backGround.SetActive(true);
        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved PlayerIndex the first
        // avatar is shown.
        playerName.text = propertiesManager.avatarNames[PlayerPrefs.GetInt("PlayerIndex")];
        playerAvatar.sprite = propertiesManager.bigAvatarSprites[PlayerPrefs.GetInt("PlayerIndex")];
  
        SetTopBarProps(LString.GetString(LString.MENU));
        // Resets the match state. The timeScale of 1 undoes any freeze from the pause menu or the
        // quit dialog.
        gameController.PlayingMode = GameController.MODE_PAUSE;
        gameController.PlayerPlaying = GameController.NO_PLAYER;
        gameController.fromPauseMenu = false;
        gameController.pauseSettings = false;
        Time.timeScale = 1;
        ballManager.SetBallsToKinematic();

    }




    public void CallTournament()
    {
        // A saved TournamentRound other than 0 means a tournament is in progress, so its round
        // screen opens instead of the casino selection.
        scrollRectSnapTournament.LerpToFirst();
        gameController.screen = GameController.screenTournamentSelection;
        int round = 0;
        if (PlayerPrefs.HasKey("TournamentRound")) round =  PlayerPrefs.GetInt("TournamentRound");
        if (round != 0)
        {
            CallTournamentRound();
        }
        else
        {
            HideAllScreen();
            screenTournamentSelection.SetActive(true);

            SetTopBarProps(LString.GetString(LString.TOURNAMENT));

            for (int i = 0; i < windows.Count; i++)
                windows[i].GetComponent<CasinoWindowScript>().SetTournamentCasinoWindow(i);
        }

        // Set on both branches and after CallTournamentRound, so later match code treats the game
        // as a tournament.
        gameController.isTournament = true;
  
    }

    public void Call1VS1()
    {
        // Unlike CallTournament, this always shows the selection and marks the game as 1 vs 1,
        // which makes CallGame charge an entry fee.
        scrollRectSnap1vs1.LerpToFirst();
        gameController.screen = GameController.screen1VS1Selection;
        HideAllScreen();
        screen1VS1Selection.SetActive(true);
       
        SetTopBarProps(LString.GetString(LString._1VS1));
        gameController.isTournament = false;
        for (int i = 0; i < windows2.Count; i++)
            windows2[i].GetComponent<CasinoWindowScript>().Set1V1CasinoWindow(i);
    }


    public void CallSpinAndWin()
    {
        gameController.screen = GameController.screenSpinAndWin;
        // After CancelQuit the wheel panel is still active, because HideAllScreen spared it. Only
        // the quit dialog is closed, and the wheel is not checked again.
        if (!gameController.quitCalled)
        {
            HideAllScreen();
            screenSpinAndWin.SetActive(true);
            wheelSpin.CheckIfCanSpin();
        }
        else
        {
            screenQuit.SetActive(false);
        }
        SetTopBarProps(LString.GetString(LString.SPINANDWIN));

    }

    public void CallPlayerProfile()
    {
        gameController.screen = GameController.screenProfile;
        HideAllScreen();
        screenProfile.SetActive(true);

        // Each trophy is first made fully opaque, then dimmed to 0.1 alpha if its saved flag is 0.
        // For example, i = 6 reads 1vs1TrophyWon[1].
        for (int i = 0; i < trophies.Count; i++)
        {
            Color tempColor = trophies[i].color;
            // Won trophies are lit; the ones not yet won are dimmed below.
            tempColor.a = 1f;
            trophies[i].color = tempColor;
            if (i < 5)
            {
                if (PlayerPrefsX.GetIntArray("TournamentTrophyWon")[i] == 0)
                {
                    tempColor.a = 0.1f;
                    trophies[i].color = tempColor;
                }
            }
            else
            {
                if (PlayerPrefsX.GetIntArray("1vs1TrophyWon")[i - 5] == 0)
                {
                    tempColor.a = 0.1f;
                    trophies[i].color = tempColor;
                }
            }
        }

        playerNameProfile.text = propertiesManager.avatarNames[PlayerPrefs.GetInt("PlayerIndex")];
        avatarImg.sprite = propertiesManager.bigAvatarSprites[PlayerPrefs.GetInt("PlayerIndex")];
        // The cue sprite is read from the CueIndex key, while the name comes from GetCueIndex.
        cueImg.sprite = propertiesManager.cueSprites[PlayerPrefs.GetInt("CueIndex")];
        cueName.text = LString.GetString(LString.CUENAMES[propertiesManager.GetCueIndex()]);
        // Games won are shown as Stats[0] of Stats[1], and the tournament line below as Stats[2]
        // of Stats[3].
        gamesWonText.text = PlayerPrefsX.GetIntArray("Stats")[0] + " " + LString.GetString(LString.OF) + " " + PlayerPrefsX.GetIntArray("Stats")[1];
        // Stays 0 when Stats[1] is 0, which avoids a division by zero. The cast to float prevents
        // integer division: 3 of 7 gives 42.857, shown as "43 %".
        float winPercentage = 0;
        if (PlayerPrefsX.GetIntArray("Stats")[1] != 0)
            winPercentage = (float)PlayerPrefsX.GetIntArray("Stats")[0] / PlayerPrefsX.GetIntArray("Stats")[1] * 100;
        // Below 10 the format "0" is used so that a small value such as 5.4 shows as "5 %" and not
        // "05 %".
        if (winPercentage < 10)
        {
            winPercentageText.text = winPercentage.ToString("0") + " %";
        }
        else
        {
            winPercentageText.text = winPercentage.ToString("00") + " %";
        }
        tournamentsText.text = PlayerPrefsX.GetIntArray("Stats")[2] + " " + LString.GetString(LString.OF) + " " + PlayerPrefsX.GetIntArray("Stats")[3];
        ballsPottedText.text = PlayerPrefsX.GetIntArray("Stats")[4].ToString();
        winStreakText.text = PlayerPrefsX.GetIntArray("Stats")[5].ToString();
        totalWinningsText.text = PlayerPrefsX.GetIntArray("Stats")[6].ToString();

        SetTopBarProps(LString.GetString(LString.PROFILE));
    }

    public void CallCueShop()
    {
        gameController.screen = GameController.screenCueShop;
        HideAllScreen();
        screenCueShop.SetActive(true);
        for (int i = 0; i < cueWindows.Count; i++)
        {
            // Each item's cueIndex is set to its list position after its window is filled.
            cueWindows[i].GetComponent<CueItemScript>().SetCueWindow(i);
            cueWindows[i].GetComponent<CueItemScript>().cueIndex = i;
        }


        SetTopBarProps(LString.GetString(LString.CUES));
    }

    /// <summary>
    /// Redraws the cue items and the coin count in place, without hiding screens or changing the
    /// recorded screen.
    /// </summary>
    public void RefreshCueShop()
    {
        for (int i = 0; i < cueWindows.Count; i++)
        {
            cueWindows[i].GetComponent<CueItemScript>().SetCueWindow(i);
        }

        SetTopBarProps(LString.GetString(LString.CUES));
    }


    public void CallAvatarSelect()
    {
        gameController.screen = GameController.screenAvatarSelect;
        HideAllScreen();
        screenAvatarSelect.SetActive(true);

        for (int i = 0; i < avatarWindows.Count; i++)
            avatarWindows[i].GetComponent<AvatarWindowScript>().SetAvatarItemWindow(i);

        SetTopBarProps(LString.GetString(LString.AVATAR));
    }

    /// <summary>
    /// Same in-place redraw for avatar items; the recorded screen and the visible screens are
    /// unchanged.
    /// </summary>
    public void RefreshAvatarSelect()
    {
        for (int i = 0; i < avatarWindows.Count; i++)
            avatarWindows[i].GetComponent<AvatarWindowScript>().SetAvatarItemWindow(i);

        SetTopBarProps(LString.GetString(LString.AVATAR));
    }

    public void CallModeHiLo()
    {

        gameController.screen = GameController.screenHiLo;

        // Same quit handling as CallSpinAndWin: after a cancelled quit, the Hi-Lo game is not set
        // up again.
        if (!gameController.quitCalled)
        {
            HideAllScreen();
            screenHiLo.SetActive(true);
            hiloScript.SetHILOGame();
        }
        else
        {
            screenQuit.SetActive(false);
        }

        SetTopBarProps(LString.GetString(LString.HILO));

    }

    public void CallGame()
    {
        gameController.screen = GameController.screenInGame;
        HideAllScreen();
        // Both menu bars are hidden; TurnOnInGameUI then shows the match screen and its own top
        // bar.
        backGround.SetActive(false);
        topBar.SetActive(false);

        TurnOnInGameUI();

        gameController.StartNewGame();

        // Only 1 vs 1 matches are charged here, using the entry fee of the selected casino index.
        // Tournament matches pay nothing in this method.
        if (!gameController.isTournament)
            propertiesManager.BuySomething(propertiesManager.i1vs1EntryFee[gameController.casinoIndex]);


        soundController.StopBackgroundMusic();

    }

    public void CallTournamentRound()
    {
        gameController.screen = GameController.screenTournamentRound;
        HideAllScreen();
        backGround.SetActive(true);
        topBar.SetActive(true);

        screenTournamentRound.SetActive(true);

        // Skipped after a cancelled quit, so reopening this screen does not call SetATournament
        // again.
        if (!gameController.quitCalled)
            gameController.SetATournament(3);

        player1AvatarName.text = propertiesManager.avatarNames[propertiesManager.GetPlayerIndex()];
        // The opponent is the avatar index stored for the current round; avatarNames and
        // bigAvatarSprites are indexed by it.
        player2AvatarName.text = propertiesManager.avatarNames[gameController.tournamentRounds[gameController.tournamentRoundIndex]];
        player1Img.sprite = propertiesManager.bigAvatarSprites[propertiesManager.GetPlayerIndex()];
        player2Img.sprite = propertiesManager.bigAvatarSprites[gameController.tournamentRounds[gameController.tournamentRoundIndex]];
        // The index is shown 1-based: tournamentRoundIndex 0 gives the localized ROUND text
        // followed by "1/3".
        ribbonText.text = LString.GetString(LString.ROUND) + " " + (gameController.tournamentRoundIndex + 1) + "/3";

    }

    public void CallSettings()
    {

        gameController.screen = GameController.screenSettings;
        HideAllScreen();
        backGround.SetActive(true);
        screenSettings.SetActive(true);

        // Sprite 1 of musicOnOff marks a setting that is off and sprite 0 one that is on; both
        // icons share this pair.
        if (soundController.musicOff)
            musicIcon.sprite = propertiesManager.musicOnOff[1];
        else
            musicIcon.sprite = propertiesManager.musicOnOff[0];

        if (soundController.soundsOff)
            soundIcon.sprite = propertiesManager.musicOnOff[1];
        else
            soundIcon.sprite = propertiesManager.musicOnOff[0];

        SetTopBarProps(LString.GetString(LString.SETTINGS));

        // Copies fromPauseMenu so that a later CallMainScreen returns to the pause menu when
        // settings came from there.
        if (gameController.fromPauseMenu)
            gameController.pauseSettings = true;
        else
            gameController.pauseSettings = false;
    }

    public void TurnOnOffMusic()
    {
        // The sound controller toggles first, so the icon below reflects the new state.
        soundController.TurnOnOffMusic();

        if (soundController.musicOff)
            musicIcon.sprite = propertiesManager.musicOnOff[1];
        else
            musicIcon.sprite = propertiesManager.musicOnOff[0];
    }

    public void TurnOnOffSounds()
    {
        soundController.TurnOnOffSounds();

        if (soundController.soundsOff)
            soundIcon.sprite = propertiesManager.musicOnOff[1];
        else
            soundIcon.sprite = propertiesManager.musicOnOff[0];
    }

    /// <summary>
    /// The prize is chosen by gameController.casinoIndex and isTournament, not by the parameters.
    /// tableIndex picks the table background, tableSideIndex the table sprite, and casinoBGIndex
    /// the room background.
    /// </summary>
    public void SetInGameUI(int aiIndex, int casinoBGIndex, int tableIndex, int tableSideIndex)
    {

        playerInGameName.text = propertiesManager.avatarNames[propertiesManager.GetPlayerIndex()];
        aiName.text = propertiesManager.avatarNames[aiIndex];
        playerInGameAvatar.sprite = propertiesManager.smallAvatarSprites[propertiesManager.GetPlayerIndex()];
        aiAvatar.sprite = propertiesManager.smallAvatarSprites[aiIndex];
        if (gameController.isTournament)
        {
            casinoPrice.text = propertiesManager.tournamentPrize[gameController.casinoIndex].ToString();
        }
        else
            casinoPrice.text = propertiesManager.i1vs1Prize[gameController.casinoIndex].ToString();

        tableBg1.sprite = propertiesManager.tableBg[tableIndex];
        tableBg2.sprite = propertiesManager.tableBg[tableIndex];
        tableBg3.sprite = propertiesManager.tableBg[tableIndex];
        tableBg4.sprite = propertiesManager.tableBg[tableIndex];

        table1.sprite = propertiesManager.table[tableSideIndex];
        table2.sprite = propertiesManager.table[tableSideIndex];
        table3.sprite = propertiesManager.table[tableSideIndex];
        table4.sprite = propertiesManager.table[tableSideIndex];

        gameBackground1.sprite = propertiesManager.backgroundSprites[casinoBGIndex];
        gameBackground2.sprite = propertiesManager.backgroundSprites[casinoBGIndex];
        gameBackground3.sprite = propertiesManager.backgroundSprites[casinoBGIndex];
        gameBackground4.sprite = propertiesManager.backgroundSprites[casinoBGIndex];

        // Redraws the potted-ball rows from BallManager's current lists.
        SetPottedBalls();
    }

    public void SetTopBarProps(string headerText)
    {
        topBar.SetActive(true);
        // The coin count is refreshed on every header change, so each screen entry shows current
        // money.
        topBarCoins.text = propertiesManager.PlayerMoney().ToString();
        topBarText.text = headerText;
    }

    /// <summary>
    /// Sets alpha to 0 on every slot of both rows, keeping their sprites.
    /// </summary>
    public void HidePottedBalls()
    {
        for (int i = 0; i < playerBallsImg.Count; i++)
        {
            Color aux1 = playerBallsImg[i].color;
            aux1.a = 0;
            playerBallsImg[i].color = aux1;
            Color aux2 = aiBallsImg[i].color;
            aux2.a = 0;
            aiBallsImg[i].color = aux2;
        }
    }

    public void SetPottedBalls()
    {

        // Until both sides have a ball group, neither row is updated.
        if (gameController.PlayerBallType == GameController.NO_BALLS || gameController.AIBallType == GameController.NO_BALLS) return;

        // A player on the black ball still shows the group stored in playerBallTypeUI. If 3 full
        // balls are potted and there are 7 slots, slots 0 to 2 show smallBallSprites[BallNumber -
        // 1] (ball 5 uses index 4) and slots 3 to 6 get alpha 0.
        if (gameController.PlayerBallType == GameController.FULL_BALLS || (gameController.PlayerBallType == GameController.BLACK_BALL && gameController.playerBallTypeUI == GameController.FULL_BALLS))
        {
            int fullBalls = ballManager.pottedFullBalls.Count;
            for (int i = 0; i < playerBallsImg.Count; i++)
            {
                Color aux = playerBallsImg[i].color;
                if (i <= fullBalls - 1)
                {
                    int curBall = ballManager.pottedFullBalls[i].GetComponent<Ball>().BallNumber;
                    playerBallsImg[i].sprite = propertiesManager.smallBallSprites[curBall - 1];
                    aux.a = 1;
                }
                else
                    aux.a = 0;

                playerBallsImg[i].color = aux;
            }
        }
        else if (gameController.PlayerBallType == GameController.STRIPED_BALLS || (gameController.PlayerBallType == GameController.BLACK_BALL && gameController.playerBallTypeUI == GameController.STRIPED_BALLS))
        {
            int stripedBalls = ballManager.pottedStrippedBalls.Count;
            for (int i = 0; i < playerBallsImg.Count; i++)
            {
                Color aux = playerBallsImg[i].color;
                if (i <= stripedBalls - 1)
                {
                    int curBall = ballManager.pottedStrippedBalls[i].GetComponent<Ball>().BallNumber;
                    playerBallsImg[i].sprite = propertiesManager.smallBallSprites[curBall - 1];
                    aux.a = 1;
                }
                else
                    aux.a = 0;

                playerBallsImg[i].color = aux;
            }
        }

        // The AI row reads the same BallManager lists, chosen by the AI's own group or by
        // aiBallTypeUI when the AI is on the black ball.
        if (gameController.AIBallType == GameController.FULL_BALLS || (gameController.AIBallType == GameController.BLACK_BALL && gameController.aiBallTypeUI == GameController.FULL_BALLS))
        {
            int fullBalls = ballManager.pottedFullBalls.Count;
            for (int i = 0; i < aiBallsImg.Count; i++)
            {
                Color aux = aiBallsImg[i].color;
                if (i <= fullBalls - 1)
                {
                    int curBall = ballManager.pottedFullBalls[i].GetComponent<Ball>().BallNumber;
                    aiBallsImg[i].sprite = propertiesManager.smallBallSprites[curBall - 1];
                    aux.a = 1;
                }
                else
                    aux.a = 0;

                aiBallsImg[i].color = aux;
            }
        }
        else if (gameController.AIBallType == GameController.STRIPED_BALLS || (gameController.AIBallType == GameController.BLACK_BALL && gameController.aiBallTypeUI == GameController.STRIPED_BALLS))
        {
            int stripedBalls = ballManager.pottedStrippedBalls.Count;
            for (int i = 0; i < aiBallsImg.Count; i++)
            {
                Color aux = aiBallsImg[i].color;
                if (i <= stripedBalls - 1)
                {
                    int curBall = ballManager.pottedStrippedBalls[i].GetComponent<Ball>().BallNumber;
                    aiBallsImg[i].sprite = propertiesManager.smallBallSprites[curBall - 1];
                    aux.a = 1;
                }
                else
                    aux.a = 0;

                aiBallsImg[i].color = aux;
            }
        }

    }

    /// <summary>
    /// The match screen stays on under the result. The prize uses the 1 vs 1 table for casinoIndex,
    /// and playerIndex picks the winner's avatar.
    /// </summary>
    public void CallWinLostScreen(int playerIndex, int casinoIndex, string winText)
    {
        gameController.screen = GameController.screenWinLost;
        HideAllScreen();
        TurnOnInGameUI();

        screenWinLost.SetActive(true);
        gameController.PlayerPlaying = GameController.NO_PLAYER;
        this.winText.text = winText;

        prizeText.text = propertiesManager.i1vs1Prize[casinoIndex].ToString();
        avatarImage.sprite = propertiesManager.bigAvatarSprites[playerIndex];
        cityImage.sprite = propertiesManager.casinoSprites[casinoIndex];

        // Rematch is enabled only when current money covers this casino's entry fee. For example,
        // 500 coins against a 500 fee enables it.
        if (propertiesManager.PlayerMoney() >= propertiesManager.i1vs1EntryFee[casinoIndex])
            rematchBtn.interactable = true;
        else
            rematchBtn.interactable = false;


    }

    /// <summary>
    /// Same layout as the 1 vs 1 result, but the prize comes from tournamentPrize. No rematch
    /// button is set here.
    /// </summary>
    public void CallTournamentWinLostScreen(int playerIndex, int casinoIndex, string winText)
    {
        gameController.screen = GameController.screenTournamentWinLost;
        HideAllScreen();
        TurnOnInGameUI();

        screenTournamentWinLost.SetActive(true);
        gameController.PlayerPlaying = GameController.NO_PLAYER;
        tournamentWinText.text = winText;

        tournamentPrizeText.text = propertiesManager.tournamentPrize[casinoIndex].ToString();
        tournamentAvtarImage.sprite = propertiesManager.bigAvatarSprites[playerIndex];
        tournamentCityImage.sprite = propertiesManager.casinoSprites[casinoIndex];

    }

    /// <summary>
    /// A timeScale of 0 freezes time while paused. fromPauseMenu lets settings and the back button
    /// return here.
    /// </summary>
    public void CallPauseMenu()
    {
        HideAllScreen();
        gameController.screen = GameController.screenPauseMenu;
        backGround.SetActive(false);
        TurnOnInGameUI();
        screenPauseMenu.SetActive(true);
        Time.timeScale = 0;
        gameController.fromPauseMenu = true;
        gameController.pauseSettings = false;
    }

    /// <summary>
    /// Does not run HideAllScreen: only the pause panel is closed, leaving the match screen and its
    /// top bar as they were.
    /// </summary>
    public void ContinueGame()
    {
        gameController.screen = GameController.screenInGame;
        screenPauseMenu.SetActive(false);
        gameController.fromPauseMenu = false;
        gameController.pauseSettings = false;
        Time.timeScale = 1;
    }

    public void TurnOnInGameUI()
    {
        inGameTopBar.SetActive(true);
        screenInGame.SetActive(true);
    }

    /// <summary>
    /// Reinitialises localization, reloads all UI texts, and then redraws the header with the
    /// settings title.
    /// </summary>
    public void ChangeLangueage(string language)
    {
        LocalizationManager.i.init(language);
        textManager.ReloadUITexts();
        SetTopBarProps(LString.GetString(LString.SETTINGS));
    }

    /// <summary>
    /// quitCalled is set first so the following HideAllScreen spares the spin and Hi-Lo panels.
    /// During a match, CallPauseMenu first makes the recorded screen the pause menu and stops time.
    /// HideAllScreen then hides the pause panel, and CancelQuit reopens it.
    /// </summary>
    public void CallQuit()
    {
        gameController.quitCalled = true;
        if (gameController.screen == GameController.screenInGame)
        {
            CallPauseMenu();
        }
        HideAllScreen();
        screenBackground2.SetActive(true);

        screenQuit.SetActive(true);

        SetTopBarProps(LString.GetString(LString.QUIT));
        Time.timeScale = 0;
    }

    public void QuitApplication()
    {
        // Time is restored unless the recorded screen is the pause menu. The flag and backdrop are
        // cleared before Application.Quit.
        if (gameController.screen != GameController.screenPauseMenu) Time.timeScale = 1;
        gameController.quitCalled = false;
        screenBackground2.SetActive(false);
        Application.Quit();
    }

    /// <summary>
    /// Each branch opens the parent of the current screen; screens not listed do nothing. The quit
    /// backdrop is then hidden, unless the quit dialog was opened.
    /// </summary>
    public void PressBackButton()
    {
        if (gameController.screen == GameController.screenMainMenu)
            CallQuit();
        else if (gameController.screen == GameController.screenSpinAndWin)
            CallMainScreen();
        else if (gameController.screen == GameController.screenHiLo)
            CallMainScreen();
        else if (gameController.screen == GameController.screenTournamentSelection)
            CallMainScreen();
        else if (gameController.screen == GameController.screen1VS1Selection)
            CallMainScreen();
        else if (gameController.screen == GameController.screenProfile)
            CallMainScreen();
        else if (gameController.screen == GameController.screenCueShop)
            CallPlayerProfile();
        else if (gameController.screen == GameController.screenTournamentRound)
        {
            // With no tournament in progress, CallTournament shows the selection. Otherwise it
            // would reopen this same round screen, so the main menu is opened instead.
            if (PlayerPrefs.GetInt("TournamentRound") == 0)
                CallTournament();
            else
                CallMainScreen();
        }
        else if (gameController.screen == GameController.screenInGame)
            CallPauseMenu();
        else if (gameController.screen == GameController.screenWinLost)
            CallMainScreen();
        else if (gameController.screen == GameController.screenAvatarSelect)
            CallPlayerProfile();
        else if (gameController.screen == GameController.screenSettings)
        {
            // Settings reached from the pause menu goes back to it, and otherwise to the main
            // menu.
            if (gameController.fromPauseMenu == true)
                CallPauseMenu();
            else
                CallMainScreen();
        }
        else if (gameController.screen == GameController.screenTournamentWinLost)
            CallMainScreen();
        else if (gameController.screen == GameController.screenPauseMenu)
            ContinueGame();
        else if (gameController.screen == GameController.screenInstructions)
            CallSettings();

        // The quit dialog keeps its backdrop and stopped time; elsewhere the backdrop is hidden and
        // time runs again unless the screen reached is the pause menu.
        if (!gameController.quitCalled)
        {
            screenBackground2.SetActive(false);
            if (gameController.screen != GameController.screenPauseMenu) Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Reopens the recorded screen by calling its entry method again while quitCalled is still set.
    /// The spin, Hi-Lo and tournament round screens therefore keep their state instead of being set
    /// up again.
    /// </summary>
    public void CancelQuit()
    {
        if (gameController.screen == GameController.screenMainMenu)
            CallMainScreen();
        else if (gameController.screen == GameController.screenSpinAndWin)
            CallSpinAndWin();
        else if (gameController.screen == GameController.screenHiLo)
            CallModeHiLo();
        else if (gameController.screen == GameController.screenTournamentSelection)
            CallTournament();
        else if (gameController.screen == GameController.screen1VS1Selection)
            Call1VS1();
        else if (gameController.screen == GameController.screenProfile)
            CallPlayerProfile();
        else if (gameController.screen == GameController.screenCueShop)
            CallCueShop();
        else if (gameController.screen == GameController.screenTournamentRound)
            CallTournamentRound();
        else if (gameController.screen == GameController.screenInGame)
            CallPauseMenu();
        else if (gameController.screen == GameController.screenWinLost)
        {
            // The result screen is rebuilt from BallManager's humanWon and winTxt; the avatar is
            // the player's or player2Index's, depending on who won.
            if (ballManager.humanWon)
                CallWinLostScreen(propertiesManager.GetPlayerIndex(), gameController.casinoIndex, ballManager.winTxt);
            else
                CallWinLostScreen(gameController.player2Index, gameController.casinoIndex, ballManager.winTxt);
        }
        else if (gameController.screen == GameController.screenAvatarSelect)
            CallAvatarSelect();
        else if (gameController.screen == GameController.screenSettings)
            CallSettings();
        else if (gameController.screen == GameController.screenTournamentWinLost)
        {
            if (ballManager.humanWon)
                CallTournamentWinLostScreen(propertiesManager.GetPlayerIndex(), gameController.casinoIndex, ballManager.winTxt);
            else
                CallTournamentWinLostScreen(gameController.player2Index, gameController.casinoIndex, ballManager.winTxt);
        }
        else if (gameController.screen == GameController.screenPauseMenu)
            CallPauseMenu();
        else if (gameController.screen == GameController.screenInstructions)
            CallInstructions();

        // The flag is cleared only after the re-entry above, since those methods read it. Time
        // runs again unless the pause menu was restored.
        gameController.quitCalled = false;
        screenBackground2.SetActive(false);
        if (gameController.screen != GameController.screenPauseMenu) Time.timeScale = 1;
    }
}
