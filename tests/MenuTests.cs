/*
 * Checks the menus through typed host lines: the start screen and language table, saved language
 * and sound settings, venue scrolling, profile stats, the cue and avatar shops, back navigation,
 * the quit dialog and the instructions. The results are read from UI fields and from PlayerPrefs,
 * and some tests restart the host to see what was saved.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void StartsOnTheMainMenuWithEveryLabelFromTheLanguageTable()
    {
        // Keeps the text after the first '=' of each line. A line with no '=' gives IndexOf -1, so
        // the whole line is kept.
        string[] table = File.ReadAllLines("Languages/English.txt").Select(line => line.Substring(line.IndexOf('=') + 1)).ToArray();

        Assert.Contains("screenMainMenu\n  playerName: \"Alex\"\n  playerAvatar: bigAvatarSprites[0]\n", host.Screen());
        Assert.Equal("Menu", ui.topBarText.text);
        Assert.Equal("1000", ui.topBarCoins.text);
        // Reflection visits every public Text field of LString, as filled in on ui.textManager,
        // and requires each label's text to be a value in the English table.
        foreach (FieldInfo field in typeof(LString).GetFields().Where(field => field.FieldType == typeof(Text)))
            Assert.Contains(((Text)field.GetValue(ui.textManager)).text, table);
    }

    [Fact]
    public void StartsInTheSavedLanguageAndAChangeReloadsEveryLabel()
    {
        // The name ChangeLangueage is used as the UI calls it. The labels on the open screen
        // change at once.
        Do("UIController.CallSettings", "UIController.ChangeLangueage Polish");
        Assert.Equal("Język", ui.textManager.sett_LanguageText.text);
        Assert.Equal("Ustawienia", ui.topBarText.text);

        // The restarted host loads Polish from the saved choice. The top bar reads "Menu" because
        // the game starts on the main menu.
        GameHost restarted = new GameHost();
        Assert.Equal("Zakręć i wygraj", restarted.ui.textManager.main_SpinWinBtn.text);
        Assert.Equal("Menu", restarted.ui.topBarText.text);
    }

    [Fact]
    public void AKeyMissingFromTheTableGivesTheKey()
    {
        // A lookup that misses returns its key unchanged.
        Assert.Equal("NO_SUCH_KEY", LString.GetString("NO_SUCH_KEY"));
    }

    [Fact]
    public void MusicAndSoundTogglesFlipTheirIconsAndAreSaved()
    {
        SoundController sound = GameHost.Find<SoundController>();
        Assert.True(sound.backgroundMusic.isPlaying);

        Do("UIController.CallSettings", "UIController.TurnOnOffMusic", "UIController.TurnOnOffSounds");
        // musicOnOff[1] is the off icon, and both toggles use it.
        Assert.Equal("musicOnOff[1]", ui.musicIcon.sprite.name);
        Assert.Equal("musicOnOff[1]", ui.soundIcon.sprite.name);
        Assert.False(sound.backgroundMusic.isPlaying);

        // After a restart both settings are still off, and a single toggle starts the music again.
        new GameHost();
        Assert.False(GameHost.Find<SoundController>().backgroundMusic.isPlaying);
        Assert.True(GameHost.Find<SoundController>().soundsOff);
        Do("UIController.TurnOnOffMusic");
        Assert.True(GameHost.Find<SoundController>().backgroundMusic.isPlaying);
    }

    [Fact]
    public void VenueSelectionShowsFiveVenuesAndTheScrollChoosesOne()
    {
        string screen = Do("UIController.Call1VS1");
        Assert.Contains("venue 4/casinoName: \"Grand Casino\"\n  venue 4/cityName: \"Las Vegas\"\n  venue 4/casinoImg: casinoSprites[4]\n"
            + "  venue 4/prizeText: \"Prize 2000\"\n  venue 4/entryFeeText: \"Entry fee 1000\"", screen);

        // 0.45 snaps to the nearest of the five points, 0.5, which selects venue 2. The 30 frames
        // let the snap settle, checked to 3 decimals.
        Do("ScrollRect#2.horizontalNormalizedPosition 0.45", "frames 30");
        Assert.Equal(2, GameHost.Find<GameController>().casinoIndex);
        Assert.Equal(0.5f, ui.scrollRectSnap1vs1.scrollRect.horizontalNormalizedPosition, 3);

        // Opening the tournament list resets the chosen venue to 0.
        Assert.Contains("venue 1/prizeText: \"Prize 600\"", Do("UIController.CallTournament", "frames 30"));
        Assert.Equal(0, GameHost.Find<GameController>().casinoIndex);
    }

    [Fact]
    public void ProfileShowsStatsAndTrophies()
    {
        // From the asserted texts, the slots are games won, games played, tournaments won,
        // tournaments played, balls potted, win streak and total winnings. 3 of 7 is 42.86 %,
        // shown as "43 %".
        PlayerPrefsX.SetIntArray("Stats", new int[] { 3, 7, 1, 2, 20, 2, 500 });
        PlayerPrefsX.SetIntArray("TournamentTrophyWon", new int[] { 0, 1, 0, 0, 0 });

        Do("UIController.CallPlayerProfile");
        Assert.Equal(new[] { "Alex", "Oak Cue", "3 of 7", "43 %", "1 of 2", "20", "2", "500" },
            new[] { ui.playerNameProfile, ui.cueName, ui.gamesWonText, ui.winPercentageText, ui.tournamentsText, ui.ballsPottedText, ui.winStreakText, ui.totalWinningsText }.Select(text => text.text));
        // A won trophy has alpha 1, and the others are dimmed to 0.1.
        Assert.Equal(new[] { 0.1f, 1f, 0.1f }, ui.trophies.Take(3).Select(trophy => trophy.color.a));
    }

    [Fact]
    public void WinPercentageRoundsToAWholeNumberAndIsZeroWithNoGames()
    {
        Do("UIController.CallPlayerProfile");
        // With no games played the percentage is 0 %, not a division error. 1 of 20 gives exactly
        // 5 %.
        Assert.Equal("0 %", ui.winPercentageText.text);

        PlayerPrefsX.SetIntArray("Stats", new int[] { 1, 20, 0, 0, 0, 0, 0 });
        Do("UIController.CallPlayerProfile");
        Assert.Equal("5 %", ui.winPercentageText.text);
    }

    [Fact]
    public void CueShopBuysAndUsesACue()
    {
        Do("UIController.CallPlayerProfile", "UIController.CallCueShop");
        CueItemScript cue = GameHost.Find<CueItemScript>(1);
        Assert.Equal(new[] { "Maple Cue", "400", "BUY" }, new[] { cue.cueName.text, cue.cuePrice.text, cue.buttonText.text });

        // Buying cue 1 for 400 leaves 600. A second press uses it, so the button goes BUY, USE,
        // USING, and cue 0 drops back to USE.
        Do("CueItemScript#1.BuyCue");
        Assert.Equal("600", ui.topBarCoins.text);
        Assert.Equal("USE", cue.buttonText.text);

        Do("CueItemScript#1.BuyCue");
        Assert.Equal("USING", cue.buttonText.text);
        Assert.Equal("USE", GameHost.Find<CueItemScript>(0).buttonText.text);

        Do("UIController.PressBackButton");
        Assert.Equal("Maple Cue", ui.cueName.text);
        Assert.Equal("cueSprites[1]", ui.cueImg.sprite.name);
    }

    [Fact]
    public void AvatarShopBuysAndUsesAnAvatar()
    {
        // Avatar 1 costs 500, and the purchase is saved in AvatarBought. Using it changes the main
        // menu name to Bella.
        Do("UIController.CallPlayerProfile", "UIController.CallAvatarSelect", "AvatarWindowScript#1.BuyAvatar");
        AvatarWindowScript avatar = GameHost.Find<AvatarWindowScript>(1);
        Assert.Equal("500", ui.topBarCoins.text);
        Assert.Equal(1, PlayerPrefsX.GetIntArray("AvatarBought")[1]);
        Assert.Equal("USE", avatar.buttonText.text);

        Do("AvatarWindowScript#1.BuyAvatar");
        Assert.Equal("USING", avatar.buttonText.text);
        Do("UIController.CallMainScreen");
        Assert.Equal("Bella", ui.playerName.text);
    }

    [Fact]
    public void APurchaseWithoutEnoughMoneyChangesNothing()
    {
        // Avatar 3 and cue 4 cost more than the 1000 held. The avatar button only changes sprite,
        // and no purchase flag or money changes.
        Do("UIController.CallAvatarSelect", "AvatarWindowScript#3.BuyAvatar");
        Assert.Equal("buttons[1]", GameHost.Find<AvatarWindowScript>(3).buttonImg.sprite.name);
        Assert.Equal(0, PlayerPrefsX.GetIntArray("AvatarBought")[3]);

        Do("UIController.CallCueShop", "CueItemScript#4.BuyCue");
        Assert.Equal("BUY", GameHost.Find<CueItemScript>(4).buttonText.text);
        Assert.Equal(0, PlayerPrefsX.GetIntArray("CueBought")[4]);
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerMoney"));
    }

    [Fact]
    public void BackGoesToEachScreensParent()
    {
        // Back leads from the cue shop to the profile, then to the main menu, then to the quit
        // dialog, which stops time.
        Do("UIController.CallPlayerProfile", "UIController.CallCueShop", "UIController.PressBackButton");
        Assert.True(ui.screenProfile.activeSelf);
        Do("UIController.PressBackButton");
        Assert.True(ui.screenMainMenu.activeSelf);
        Do("UIController.PressBackButton");
        Assert.True(ui.screenQuit.activeSelf);
        Assert.True(ui.screenBackground2.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void QuitDialogCancelsBackToTheScreenAndQuitEnds()
    {
        Do("UIController.CallCueShop", "UIController.CallQuit");
        Assert.True(ui.screenQuit.activeSelf);
        Assert.False(ui.screenCueShop.activeSelf);

        Do("UIController.CancelQuit");
        Assert.True(ui.screenCueShop.activeSelf);
        Assert.False(ui.screenQuit.activeSelf);

        // Quitting returns an empty screen and sets the host's quit flag.
        Assert.Equal("", Do("UIController.CallQuit", "UIController.QuitApplication"));
        Assert.True(host.quit);
    }

    [Fact]
    public void InstructionsOpenScrolledToTheTop()
    {
        Do("UIController.CallSettings", "UIController.CallInstructions", "ScrollRect#0.horizontalNormalizedPosition 0.7", "UIController.PressBackButton");
        Assert.True(ui.screenSettings.activeSelf);

        // Reopening the instructions resets the 0.7 scroll to 0.
        Do("UIController.CallInstructions");
        Assert.Equal(0f, ui.instructionScroll.horizontalNormalizedPosition);
        Assert.StartsWith("Pot all the balls", ui.textManager.ins_InstructionsContent.text);
    }
}
