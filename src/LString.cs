/*
 * Maps UI labels to localization keys and writes the translated text into the scene's Text
 * components. The static string fields are keys, not displayed text. Each key is resolved through
 * LocalizationManager.i.GetText, either by ReloadUITexts for the wired Text fields or by GetString
 * for other callers. ReloadUITexts runs once in Start and is public so it can be run again. Every
 * Text field it writes must be assigned, since each is dereferenced without a check.
 */
using UnityEngine;
using UnityEngine.UI;

public class LString : MonoBehaviour
{
    /// <summary>
    /// Keys, not text: pass them to GetString or LocalizationManager.i.GetText to get the localized
    /// string.
    /// </summary>
    public static string AIM = "AIM";
    public static string FORCE = "FORCE";
    public static string TIME = "TIME";
    public static string AVATAR = "AVATAR";
   
    /// <summary>
    /// Each of these arrays holds five keys, so valid indices run from 0 to 4.
    /// </summary>
    public static string[] CASINOS = new string[5] { "BAR_1", "BAR_2", "BAR_3", "BAR_4", "BAR_5" };
   
    public static string[] CITIES = new string[5] { "CITY_1", "CITY_2", "CITY_3", "CITY_4", "CITY_5" };
    
    public static string[] CUENAMES = new string[5] { "CUE_1", "CUE_2", "CUE_3", "CUE_4", "CUE_5" };

    public static string BUY = "BUY"; 
    public static string EDIT = "EDIT";
    public static string USE = "USE";
    public static string USING = "USING";

    public static string GETACUP = "CUP";
    public static string GETARING = "RING";

    public static string FEE = "FEE";
    public static string PRIZE = "PRIZE";

    /// <summary>
    /// The constant names describe the button, while the values are numbered keys that must exist
    /// in the localization data.
    /// </summary>
    public static string PLAY = "MENU_1";
    public static string REMATCH = "MENU_23";
    public static string CONTINUE = "MENU_24";
    public static string RESUME = "MENU_9";
    public static string PAUSE = "PAUSE";
    public static string MENU = "MENU_10";
    public static string SPINANDWIN = "MENU_11";
    public static string HILO = "MENU_12";
    public static string LANGUAGE = "MENU_20";
    public static string INSTRUCTIONS = "MENU_21";
    public static string ABOUT = "MENU_22";
    public static string PROFILE = "MENU_3";
    public static string SETTINGS = "MENU_4";
    public static string _1VS1 = "MENU_5";
    public static string TOURNAMENT = "MENU_6";
    public static string CUES = "MENU_8";
    public static string HI = "MENU_15"; 
    public static string LO = "MENU_16"; 
    public static string SOUNDS = "MENU_17";
    public static string BONUS = "MENU_2";

    public static string GAMESWON = "PROFILE_1";
    public static string OF = "PROFILE_2";
    public static string WINPERCENTAGE = "PROFILE_3";
    public static string TOURNAMENTS = "PROFILE_4";
    public static string WINSTREAK = "PROFILE_5";
    public static string BALLSPOTTED = "PROFILE_6";
    public static string TOTALWINNINGS = "PROFILE_7";
    
    public static string QUIT = "QUIT";
    public static string QUITCONFIGURATION = "QUIT_CONF";
	
    /// <summary>
    /// SHORTINSTRUCTIONS and SHORTINS hold the same key and resolve to the same text; ReloadUITexts
    /// uses SHORTINS.
    /// </summary>
    public static string SHORTINSTRUCTIONS = "SHORT_INS";
    public static string WINS = "WINS";
    public static string WHOWINS = "WHOWINS";

    public static string SELECT = "SELECT";

    public static string MUSIC = "MUSIC";

    public static string ROUND = "ROUND";

    public static string STATS = "STATS";

    public static string LUCKYWHEEL = "LUCKYWHEEL";
    public static string TROPHIES = "TROPHIES";
    public static string MINIGAMES = "MINI_GAMES";

    public static string SHORTINS = "SHORT_INS";
    public static string SPIN = "SPIN";

    /// <summary>
    /// ReloadUITexts overwrites each Text field below; the headers only group them by screen in the
    /// Inspector.
    /// </summary>
    [Header("UI TEXT ELEMENTS")]
    [Header("main screen")]
    public Text main_SpinWinBtn;
    public Text main_HILOBtn;
    public Text main_TournamentBtn;
    public Text main_1vs1Btn;
    public Text main_ProfileBtn;
    public Text main_MiniGames;

    [Header("spin and win screen")]
    public Text saw_WinText;
    public Text saw_SpinBtn;
    public Text saw_LuckyWheelText;

    [Header("hi lo screen")]
    public Text hilo_WinText;
    public Text hilo_HIBtn;
    public Text hilo_LOBtn;

    [Header("tournament selection sreen")]
    public Text tourSel_SelectBtn;

    [Header("1vs1 selection sreen")]
    public Text _1vs1Sel_SelectBtn;

    [Header("profile sreen")]
    public Text prof_EditBtn;
    public Text prof_CuesBtn;
    public Text prof_GamesWonText;
    public Text prof_WinPercentageText;
    public Text prof_TournamentsText;
    public Text prof_BallsPottedText;
    public Text prof_WinStreakText;
    public Text prof_TotalWinningsText;
    public Text prof_TrophiesText;
    public Text prof_StatsText;

    [Header("tournament round sreen")]
    public Text tourRound_PlaytBtn;

    [Header("settings sreen")]
    public Text sett_LanguageText;
    public Text sett_MusicText;
    public Text sett_SoundText;

    [Header("tournament winlost sreen")]
    public Text tourWL_MenutBtn;

    [Header("winlost sreen")]
    public Text winLost_RematchBtn;

    [Header("pause sreen")]
    public Text paus_ResumeBtn;
    public Text paus_MenuBtn;
    public Text paus_SettingsBtn;

    [Header("quit sreen")]
    public Text quit_quitText;

    [Header("instructions screen")]
    public Text ins_InstructionsText;
    public Text ins_InstructionsContent;
    public Text ins_About;

    private void Start()
    {
        ReloadUITexts();
    }

    /// <summary>
    /// Writes localized text into every wired Text field in one pass. PRIZE, SELECT and MENU each
    /// feed two fields, so changing the text behind one of those keys affects both screens.
    /// </summary>
    public void ReloadUITexts()
    {
        main_SpinWinBtn.text = LocalizationManager.i.GetText(SPINANDWIN);
        main_HILOBtn.text = LocalizationManager.i.GetText(HILO);
        main_TournamentBtn.text = LocalizationManager.i.GetText(TOURNAMENT);
        main_1vs1Btn.text = LocalizationManager.i.GetText(_1VS1);
        main_ProfileBtn.text = LocalizationManager.i.GetText(PROFILE);
        main_MiniGames.text = LocalizationManager.i.GetText(MINIGAMES);


        // The spin-and-win and hi-lo screens both show the PRIZE text.
        saw_WinText.text = LocalizationManager.i.GetText(PRIZE);
        saw_SpinBtn.text = LocalizationManager.i.GetText(SPIN);
        saw_LuckyWheelText.text = LocalizationManager.i.GetText(LUCKYWHEEL);

        hilo_WinText.text = LocalizationManager.i.GetText(PRIZE);
        hilo_HIBtn.text = LocalizationManager.i.GetText(HI);
        hilo_LOBtn.text = LocalizationManager.i.GetText(LO);

        tourSel_SelectBtn.text = LocalizationManager.i.GetText(SELECT);

        _1vs1Sel_SelectBtn.text = LocalizationManager.i.GetText(SELECT);

        prof_EditBtn.text = LocalizationManager.i.GetText(EDIT);
        prof_CuesBtn.text = LocalizationManager.i.GetText(CUES);
        prof_GamesWonText.text = LocalizationManager.i.GetText(GAMESWON);
        prof_WinPercentageText.text = LocalizationManager.i.GetText(WINPERCENTAGE);
        prof_TournamentsText.text = LocalizationManager.i.GetText(TOURNAMENTS);
        prof_BallsPottedText.text = LocalizationManager.i.GetText(BALLSPOTTED);
        prof_WinStreakText.text = LocalizationManager.i.GetText(WINSTREAK);
        prof_TotalWinningsText.text = LocalizationManager.i.GetText(TOTALWINNINGS);
        prof_TrophiesText.text = LocalizationManager.i.GetText(TROPHIES);
        prof_StatsText.text = LocalizationManager.i.GetText(STATS);


        tourRound_PlaytBtn.text = LocalizationManager.i.GetText(PLAY);

        sett_LanguageText.text = LocalizationManager.i.GetText(LANGUAGE);
        sett_MusicText.text = LocalizationManager.i.GetText(MUSIC);
        sett_SoundText.text = LocalizationManager.i.GetText(SOUNDS);

        tourWL_MenutBtn.text = LocalizationManager.i.GetText(MENU);

        winLost_RematchBtn.text = LocalizationManager.i.GetText(REMATCH);

        paus_ResumeBtn.text = LocalizationManager.i.GetText(RESUME);
        paus_MenuBtn.text = LocalizationManager.i.GetText(MENU);
        paus_SettingsBtn.text = LocalizationManager.i.GetText(SETTINGS);

        // The quit screen shows the QUITCONFIGURATION text; the shorter QUIT key is not used here.
        quit_quitText.text = LocalizationManager.i.GetText(QUITCONFIGURATION);

        ins_InstructionsText.text = LocalizationManager.i.GetText(INSTRUCTIONS);
        // The instructions body comes from the SHORT_INS key.
        ins_InstructionsContent.text = LocalizationManager.i.GetText(SHORTINS);
        ins_About.text = LocalizationManager.i.GetText(ABOUT);
    }

    /// <summary>
    /// Static shortcut to the localization lookup, so callers need no LString instance, though
    /// LocalizationManager.i must still exist. AvatarWindowScript compares the strings it returns
    /// with on-screen labels.
    /// </summary>
    public static string GetString(string key)
    {
        return LocalizationManager.i.GetText(key);
    }

 
}
