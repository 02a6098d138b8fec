/*
 * Drives whole 1-vs-1 and tournament games through the host's typed lines, then checks money,
 * saved stats, turns, ball positions and the screens shown. Each test gets a fresh host and empty
 * PlayerPrefs from the base class. Potting is scripted with "pot N" lines, and "frames N" lets
 * physics and animations run. The fields below cache the game and ball managers once the base
 * constructor has built the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : HostTest
{
    private readonly GameController game;
    private readonly BallManager balls;

    /// <summary>
    /// Runs after the HostTest constructor, so the lookups find the objects of this test's fresh
    /// host.
    /// </summary>
    public GameTests()
    {
        game = GameHost.Find<GameController>();
        balls = GameHost.Find<BallManager>();
    }

    private GameObject Ball(int number)
    {
        return GameHost.Find<Ball>(number).gameObject;
    }

    /// <summary>
    /// The player pots the full balls, then the black.
    /// </summary>
    private string WinGame()
    {
        // Balls 1 to 7 make up the full group, so the black comes last and is a legal winning pot.
        return Do("pot 1", "pot 2", "pot 3", "pot 4", "pot 5", "pot 6", "pot 7", "pot 8");
    }

    [Fact]
    public void AOneVsOneGameTakesTheFeeAndFillsTheInGameScreen()
    {
        // With five venues the snap points are 0, 0.25, 0.5, 0.75 and 1, so 0.25 picks venue 1.
        // Its price is 200 and its fee is 100, which leaves 1000 - 100 = 900.
        Do("UIController.Call1VS1", "ScrollRect#2.horizontalNormalizedPosition 0.25", "frames 30");
        string screen = Do("UIController.CallGame");

        Assert.Equal(900, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Contains("playerInGameName: \"Alex\"\n  aiName: \"" + GameHost.Find<PropertiesManager>().avatarNames[game.player2Index] + "\"", screen);
        Assert.Contains("casinoPrice: \"200\"\n  tableBg1: tableBg[1]", screen);
        Assert.Contains("gameBackground4: backgroundSprites[1]\nballs\n  0 at (-0.64, 0.03, 0.00)\n", screen);
        // The opponent must get an avatar other than the player's avatar 0.
        Assert.NotEqual(0, game.player2Index);
        // The count is 15, not 16: "balls 0 at" in the screen shows the cue ball listed on its
        // own.
        Assert.Equal(15, balls.ballsOnTable.Count);
        Assert.False(GameHost.Find<SoundController>().backgroundMusic.isPlaying);
        Assert.False(ui.topBar.activeSelf);
    }

    [Fact]
    public void TheAITakesItsTurnAfterAMiss()
    {
        Do("UIController.Call1VS1", "UIController.CallGame", "roll 0", "frames 8");
        // After "roll 0" and 8 frames the turn has already passed to the AI while the cue ball
        // still rolls. Ten more frames let the AI shoot and hand the turn back.
        Assert.Equal(GameController.AI_PLAYER, game.PlayerPlaying);
        Assert.Contains("0 at (-0.64, 0.03, 0.00) rolling", host.Screen());

        Do("frames 10");
        Assert.Equal(GameController.HUMAN_PLAYER, game.PlayerPlaying);
    }

    [Fact]
    public void TheFirstBallPottedGivesOutTheGroupsAndAMissPassesTheTurn()
    {
        // The first ball potted is striped 9, so the human takes stripes and keeps the turn. Ball
        // 3 then belongs to the AI's full group, which passes the turn. Stats[4] counts both pots,
        // and ball 3 is filed under potted full balls.
        string screen = Do("UIController.Call1VS1", "UIController.CallGame", "pot 9");
        Assert.Equal(GameController.STRIPED_BALLS, game.PlayerBallType);
        Assert.Equal(GameController.FULL_BALLS, game.AIBallType);
        Assert.Contains("playerBall 0: smallBallSprites[8]\n", screen);
        Assert.Equal(GameController.HUMAN_PLAYER, game.PlayerPlaying);

        Do("pot 3");
        Assert.Equal(GameController.AI_PLAYER, game.PlayerPlaying);
        Assert.Equal(2, PlayerPrefsX.GetIntArray("Stats")[4]);
        Assert.Equal(3, balls.pottedFullBalls[0].GetComponent<Ball>().BallNumber);
    }

    [Fact]
    public void AWonGamePaysLightsTheTrophyAndShowsTheResult()
    {
        Do("UIController.CallPlayerProfile", "UIController.Call1VS1", "UIController.CallGame");
        // Venue 0 charges 50 and pays 100, so 1000 - 50 + 100 = 1050. Stats reads won 1, played 1,
        // no tournaments, 8 balls, streak 1 and winnings 100.
        string screen = WinGame();

        Assert.Contains("screenWinLost\n  winText: \"Alex wins!\"\n  prizeText: \"100\"\n  cityImage: casinoSprites[0]\n  avatarImage: bigAvatarSprites[0]\n  rematchBtn: [can be pressed]", screen);
        Assert.Equal(1050, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Equal(new[] { 1, 1, 0, 0, 8, 1, 100 }, PlayerPrefsX.GetIntArray("Stats"));
        Assert.Equal(GameController.MODE_PAUSE, game.PlayingMode);

        Do("UIController.CallPlayerProfile");
        // Trophy 5 lights to full alpha for this win, and trophy 6 stays dimmed at 0.1.
        Assert.Equal(new[] { 1f, 0.1f }, ui.trophies.Skip(5).Take(2).Select(trophy => trophy.color.a));
    }

    [Fact]
    public void TheBlackPottedTooEarlyLoses()
    {
        PlayerPrefs.SetInt("PlayerMoney", 90);
        // Starting from 90, the 50 fee leaves 40 after the early black. That is less than the fee,
        // so rematch is disabled and a new game is refused.
        string screen = Do("UIController.Call1VS1", "UIController.CallGame", "pot 2", "pot 8");

        Assert.False(balls.humanWon);
        Assert.Contains("avatarImage: bigAvatarSprites[" + game.player2Index + "]\n  rematchBtn: [can't be pressed]", screen);
        Assert.Equal(40, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Equal(new[] { 0, 1, 0, 0, 2, 0, 0 }, PlayerPrefsX.GetIntArray("Stats"));
        Assert.StartsWith("error: ", Do("UIController.CallGame"));
    }

    [Fact]
    public void TheCueBallPottedGivesTheAIBallInHandClearOfBallsAndCushions()
    {
        // Potting the cue ball gives the AI ball in hand, and it shoots at once, so the cue ball
        // is moving.
        Do("UIController.Call1VS1", "UIController.CallGame", "pot 0");

        Assert.Equal(GameController.AI_PLAYER, game.PlayerPlaying);
        GameObject cueBall = Ball(0);
        Assert.True(cueBall.activeSelf);
        // The table spans x in ±1.27 and z in ±0.635. The cue ball must sit at least one ball
        // diameter from every ball and from each cushion.
        Assert.All(balls.ballsOnTable, ball => Assert.True(Vector3.Distance(ball.transform.position, cueBall.transform.position) >= 2 * GameHost.BallRadius));
        Assert.InRange(cueBall.transform.position.x, -1.27f + 2 * GameHost.BallRadius, 1.27f - 2 * GameHost.BallRadius);
        Assert.InRange(cueBall.transform.position.z, -0.635f + 2 * GameHost.BallRadius, 0.635f - 2 * GameHost.BallRadius);
        Assert.True(cueBall.GetComponent<Rigidbody>().velocity.magnitude > 0);
    }

    [Fact]
    public void TheAIAimsAtABallWithAClearPathAndFallsBackWhenEveryPathIsBlocked()
    {
        AIController ai = GameHost.Find<AIController>();
        // Only balls 0 to 3 stay active. On the z = 0 line ball 2 at -0.2 blocks the path from the
        // cue at -0.6 to ball 1 at 0.3, while ball 3 at z = 0.4 has a clear path.
        for (int number = 4; number <= 15; number++)
            Ball(number).SetActive(false);
        Ball(0).transform.position = new Vector3(-0.6f, GameHost.BallRadius, 0);
        Ball(1).transform.position = new Vector3(0.3f, GameHost.BallRadius, 0);
        Ball(2).transform.position = new Vector3(-0.2f, GameHost.BallRadius, 0);
        Ball(3).transform.position = new Vector3(-0.3f, GameHost.BallRadius, 0.4f);

        Assert.Equal(Ball(3), ai.GetGhostBall(new List<GameObject> { Ball(1), Ball(3) }).BallOn);

        // When the only candidate is blocked, the AI still aims at it and uses the pocket at the x
        // = 1.27 end.
        GhostBall fallback = ai.GetGhostBall(new List<GameObject> { Ball(1) });
        Assert.Equal(Ball(1), fallback.BallOn);
        Assert.Equal(1.27f, fallback.GhostPocketPosition.x);
    }

    [Fact]
    public void TheTournamentMovesRoundByRound()
    {
        // ScrollRect#1 at 1 chooses the last venue, index 4, for the tournament. The three rounds
        // draw three different opponents, none of them avatar 0.
        Do("UIController.CallTournament", "ScrollRect#1.horizontalNormalizedPosition 1", "frames 30", "UIController.CallTournamentRound");
        int[] opponents = game.tournamentRounds;
        Assert.Equal(3, opponents.Distinct().Count());
        Assert.DoesNotContain(0, opponents);
        Assert.Equal("Round 1/3", ui.ribbonText.text);

        Do("UIController.CallGame");
        // Starting a round charges no fee, so the money stays at 1000.
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Contains("screenTournamentRound\n  ribbonText: \"Round 2/3\"", WinGame());
        Assert.Equal(ui.player2AvatarName.text, GameHost.Find<PropertiesManager>().avatarNames[opponents[1]]);

        // The tournament under way is saved, venue and all.
        new GameHost();
        // The cached game and ui fields belong to the previous host, so the asserts look the
        // objects up again in the restarted one.
        Do("UIController.CallTournament");
        Assert.Equal("Round 2/3", GameHost.Find<UIController>().ribbonText.text);
        Assert.Equal(opponents, GameHost.Find<GameController>().tournamentRounds);
        Assert.Equal(4, GameHost.Find<GameController>().casinoIndex);
    }

    [Fact]
    public void TheThirdWonRoundWinsTheTournament()
    {
        Do("UIController.CallTournament", "UIController.CallTournamentRound");
        for (int round = 0; round < 2; round++)
        {
            Do("UIController.CallGame");
            WinGame();
        }
        Do("UIController.CallGame");
        // Three wins pay the 300 prize on top of 1000. Stats sums three games of 8 balls each, and
        // one tournament played and won. The first tournament trophy is set and the saved round
        // goes back to 0.
        string screen = WinGame();

        Assert.Contains("screenTournamentWinLost\n  tournamentWinText: \"Alex wins!\"\n  tournamentPrizeText: \"300\"", screen);
        Assert.Equal(1300, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Equal(new[] { 3, 3, 1, 1, 24, 3, 300 }, PlayerPrefsX.GetIntArray("Stats"));
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, PlayerPrefsX.GetIntArray("TournamentTrophyWon"));
        Assert.Equal(0, PlayerPrefs.GetInt("TournamentRound"));
    }

    [Fact]
    public void PauseStopsTimeAndContinueRunsItAgain()
    {
        Do("UIController.Call1VS1", "UIController.CallGame", "UIController.PressBackButton");
        Assert.True(ui.screenPauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // While the game is paused at time scale 0, a shot is rejected.
        Assert.StartsWith("error: ", Do("roll 0"));

        Do("UIController.ContinueGame", "roll 0");
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.screenPauseMenu.activeSelf);
    }
}
