using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current screen and the state of play, sets up tournaments and games, passes the turn
/// after each shot and plays the computer opponent's turns.
/// </summary>
public class GameController : MonoBehaviour
{
    public const int screenMainMenu = 0;
    public const int screenSpinAndWin = 1;
    public const int screenHiLo = 2;
    public const int screenTournamentSelection = 3;
    public const int screen1VS1Selection = 4;
    public const int screenProfile = 5;
    public const int screenCueShop = 6;
    public const int screenTournamentRound = 7;
    public const int screenInGame = 8;
    public const int screenWinLost = 9;
    public const int screenAvatarSelect = 10;
    public const int screenSettings = 11;
    public const int screenTournamentWinLost = 12;
    public const int screenPauseMenu = 13;
    public const int screenInstructions = 14;

    public const int MODE_PAUSE = 0;
    public const int MODE_PLAY = 1;

    public const int NO_PLAYER = 0;
    public const int HUMAN_PLAYER = 1;
    public const int AI_PLAYER = 2;

    public const int NO_BALLS = 0;
    public const int FULL_BALLS = 1;
    public const int STRIPED_BALLS = 2;
    public const int BLACK_BALL = 3;

    [Header("Controllers")]
    public UIController uiController;
    public AIController aiController;

    [Header("Managers")]
    public BallManager ballManager;
    public PropertiesManager propertiesManager;

    public int screen = screenMainMenu;
    public bool quitCalled = false;
    public bool fromPauseMenu = false;
    public bool pauseSettings = false;

    public bool isTournament = false;
    public int casinoIndex = 0;
    public int player2Index = 0;
    public int[] tournamentRounds;
    public int tournamentRoundIndex = 0;

    // The group each side got; kept when that side moves on to the black ball.
    public int playerBallTypeUI = NO_BALLS;
    public int aiBallTypeUI = NO_BALLS;

    private bool shotInProgress = false;
    private bool ballInHand = false;

    public int PlayingMode { get; set; }
    public int PlayerPlaying { get; set; }
    public int PlayerBallType { get; set; }
    public int AIBallType { get; set; }

    /// <summary>
    /// With no tournament under way draws different opponents, none the player's avatar, and saves
    /// them with the venue; otherwise loads them and the venue.
    /// </summary>
    public void SetATournament(int rounds)
    {
        if (PlayerPrefs.GetInt("TournamentRound") == 0)
        {
            List<int> opponents = new List<int>();
            while (opponents.Count < rounds)
            {
                int opponent = Random.Range(0, propertiesManager.avatarNames.Length);
                if (opponent != propertiesManager.GetPlayerIndex() && !opponents.Contains(opponent))
                    opponents.Add(opponent);
            }
            tournamentRounds = opponents.ToArray();
            PlayerPrefsX.SetIntArray("TournamentOpponents", tournamentRounds);
            PlayerPrefs.SetInt("TournamentCasino", casinoIndex);
        }
        else
        {
            tournamentRounds = PlayerPrefsX.GetIntArray("TournamentOpponents");
            casinoIndex = PlayerPrefs.GetInt("TournamentCasino");
        }

        tournamentRoundIndex = PlayerPrefs.GetInt("TournamentRound");
    }

    /// <summary>
    /// Racks the balls and fills the in-game screen for the opponent and venue; the player breaks.
    /// </summary>
    public void StartNewGame()
    {
        if (isTournament)
        {
            player2Index = tournamentRounds[tournamentRoundIndex];
        }
        else
        {
            do
                player2Index = Random.Range(0, propertiesManager.avatarNames.Length);
            while (player2Index == propertiesManager.GetPlayerIndex());
        }

        PlayerBallType = NO_BALLS;
        AIBallType = NO_BALLS;
        playerBallTypeUI = NO_BALLS;
        aiBallTypeUI = NO_BALLS;
        shotInProgress = false;
        ballInHand = false;

        ballManager.RackBalls();
        uiController.HidePottedBalls();
        uiController.SetInGameUI(player2Index, casinoIndex, casinoIndex, casinoIndex);

        PlayingMode = MODE_PLAY;
        PlayerPlaying = HUMAN_PLAYER;
    }

    private void Update()
    {
        if (PlayingMode != MODE_PLAY || Time.timeScale == 0) return;

        // A shot is under way while any ball rolls.
        if (ballManager.AnyBallMoving())
        {
            shotInProgress = true;
            return;
        }

        if (shotInProgress || ballManager.pottedInShot.Count > 0)
            EndOfShot();

        if (PlayingMode == MODE_PLAY && PlayerPlaying == AI_PLAYER)
            PlayAITurn();
    }

    /// <summary>
    /// The shooter plays on if it potted a ball of its group and not the cue ball; else the turn
    /// passes, with the cue ball in hand after the cue ball went down.
    /// </summary>
    private void EndOfShot()
    {
        int shooterGroup = PlayerPlaying == HUMAN_PLAYER ? playerBallTypeUI : aiBallTypeUI;
        bool cueBallPotted = ballManager.pottedInShot.Contains(ballManager.cueBall);
        bool ownBallPotted = ballManager.pottedInShot.Exists(ball => ball != ballManager.cueBall && ball.GetComponent<Ball>().BallType == shooterGroup);

        shotInProgress = false;
        ballManager.pottedInShot.Clear();

        if (PlayingMode != MODE_PLAY) return;

        if (cueBallPotted || !ownBallPotted)
            PlayerPlaying = PlayerPlaying == HUMAN_PLAYER ? AI_PLAYER : HUMAN_PLAYER;

        ballInHand = cueBallPotted;

        // The player's own cue places no ball, so the cue ball comes back to its starting spot.
        if (ballInHand && PlayerPlaying == HUMAN_PLAYER)
        {
            ballManager.PlaceCueBall(ballManager.cueBallStartPosition);
            ballInHand = false;
        }
    }

    /// <summary>
    /// The AI's balls: its group on the table, the black once its group is down, any but the black
    /// before the groups are set.
    /// </summary>
    private void PlayAITurn()
    {
        List<GameObject> aiBalls = ballManager.GetValidBalls(AIBallType);

        if (ballInHand)
        {
            ballManager.PlaceCueBall(aiController.GetCueBallPlacePosition(aiBalls).CuePlacePosition);
            ballInHand = false;
        }

        aiController.HitBallAI(aiController.GetGhostBall(aiBalls).Position);
        shotInProgress = true;
    }
}
