using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the balls on the table and the potted ones, racks them for a new game, and is the pocket
/// trigger: a ball that enters it leaves the table, gives out the groups and can end the game.
/// </summary>
public class BallManager : MonoBehaviour
{
    public GameObject ballsGO;
    public GameObject cueBall;

    [Header("Controllers")]
    public GameController gameController;
    public UIController uiController;

    [Header("Managers")]
    public PropertiesManager propertiesManager;

    public List<GameObject> ballsOnTable = new List<GameObject>();
    public List<GameObject> pottedFullBalls = new List<GameObject>();
    public List<GameObject> pottedStrippedBalls = new List<GameObject>();
    // Every ball potted since the last shot ended, the cue ball included.
    public List<GameObject> pottedInShot = new List<GameObject>();
    public Vector3 cueBallStartPosition;

    public bool humanWon = false;
    public string winTxt = "";

    // The cue ball first, then the 15 object balls, so each ball's index is its number.
    private List<GameObject> balls = new List<GameObject>();
    private List<Vector3> rackPositions = new List<Vector3>();

    private void Awake()
    {
        balls.Add(cueBall);
        foreach (Transform child in ballsGO.transform)
        {
            if (child.tag == "Ball")
                balls.Add(child.gameObject);
        }

        for (int i = 0; i < balls.Count; i++)
        {
            Ball ball = balls[i].GetComponent<Ball>();
            ball.BallNumber = i;
            if (i == 0)
                ball.BallType = GameController.NO_BALLS;
            else if (i < 8)
                ball.BallType = GameController.FULL_BALLS;
            else if (i == 8)
                ball.BallType = GameController.BLACK_BALL;
            else
                ball.BallType = GameController.STRIPED_BALLS;

            rackPositions.Add(balls[i].transform.position);
        }

        cueBallStartPosition = cueBall.transform.position;
        ballsOnTable.AddRange(balls.GetRange(1, balls.Count - 1));
    }

    /// <summary>
    /// Puts every ball back on its rack spot, at rest and no longer kinematic.
    /// </summary>
    public void RackBalls()
    {
        ballsOnTable.Clear();
        pottedFullBalls.Clear();
        pottedStrippedBalls.Clear();
        pottedInShot.Clear();

        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].transform.position = rackPositions[i];
            balls[i].SetActive(true);
            if (i > 0)
                ballsOnTable.Add(balls[i]);
        }

        SetKinematic(false);
    }

    public void SetBallsToKinematic()
    {
        SetKinematic(true);
    }

    private void SetKinematic(bool kinematic)
    {
        foreach (GameObject ball in balls)
        {
            Rigidbody body = ball.GetComponent<Rigidbody>();
            body.velocity = Vector3.zero;
            body.isKinematic = kinematic;
        }
    }

    /// <summary>
    /// Sets each ball's moving flag from its speed; true when any ball rolls.
    /// </summary>
    public bool AnyBallMoving()
    {
        bool anyMoving = false;
        foreach (GameObject ball in balls)
        {
            Ball data = ball.GetComponent<Ball>();
            data.IsMoving = ball.activeSelf && ball.GetComponent<Rigidbody>().velocity.magnitude > 0;
            anyMoving = anyMoving || data.IsMoving;
        }
        return anyMoving;
    }

    /// <summary>
    /// The balls of a group on the table; with no group yet every ball but the black.
    /// </summary>
    public List<GameObject> GetValidBalls(int ballType)
    {
        return ballsOnTable.FindAll(ball => ballType == GameController.NO_BALLS
            ? ball.GetComponent<Ball>().BallType != GameController.BLACK_BALL
            : ball.GetComponent<Ball>().BallType == ballType);
    }

    /// <summary>
    /// Puts the potted cue ball back on the table, at rest.
    /// </summary>
    public void PlaceCueBall(Vector3 position)
    {
        cueBall.transform.position = position;
        cueBall.GetComponent<Rigidbody>().velocity = Vector3.zero;
        cueBall.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        GameObject ball = other.gameObject;
        int ballType = ball.GetComponent<Ball>().BallType;
        bool humanShoots = gameController.PlayerPlaying == GameController.HUMAN_PLAYER;

        ball.SetActive(false);
        ballsOnTable.Remove(ball);
        pottedInShot.Add(ball);
        if (ball == cueBall) return;

        if (humanShoots)
        {
            int[] stats = PlayerPrefsX.GetIntArray("Stats");
            stats[4]++;
            PlayerPrefsX.SetIntArray("Stats", stats);
        }

        if (ballType == GameController.BLACK_BALL)
        {
            int shooterType = humanShoots ? gameController.PlayerBallType : gameController.AIBallType;
            // The shooter wins only if its group was down.
            bool shooterWins = shooterType == GameController.BLACK_BALL;
            EndGame(humanShoots ? shooterWins : !shooterWins);
            return;
        }

        if (ballType == GameController.FULL_BALLS)
            pottedFullBalls.Add(ball);
        else
            pottedStrippedBalls.Add(ball);

        // The first ball potted gives the shooter its group and the other side the other.
        if (gameController.PlayerBallType == GameController.NO_BALLS)
        {
            int otherType = ballType == GameController.FULL_BALLS ? GameController.STRIPED_BALLS : GameController.FULL_BALLS;
            gameController.PlayerBallType = humanShoots ? ballType : otherType;
            gameController.AIBallType = humanShoots ? otherType : ballType;
            gameController.playerBallTypeUI = gameController.PlayerBallType;
            gameController.aiBallTypeUI = gameController.AIBallType;
        }

        // A side whose seven are down plays for the black.
        if (GroupDown(gameController.playerBallTypeUI))
            gameController.PlayerBallType = GameController.BLACK_BALL;
        if (GroupDown(gameController.aiBallTypeUI))
            gameController.AIBallType = GameController.BLACK_BALL;

        uiController.SetPottedBalls();
    }

    private bool GroupDown(int ballType)
    {
        return (ballType == GameController.FULL_BALLS ? pottedFullBalls : pottedStrippedBalls).Count == 7;
    }

    /// <summary>
    /// Saves the result, pays a won 1 vs 1 game or tournament and shows the result, or the next
    /// round of a tournament.
    /// </summary>
    private void EndGame(bool won)
    {
        int casinoIndex = gameController.casinoIndex;
        int winner = won ? propertiesManager.GetPlayerIndex() : gameController.player2Index;

        humanWon = won;
        winTxt = propertiesManager.avatarNames[winner] + " " + LString.GetString(LString.WINS);
        gameController.PlayingMode = GameController.MODE_PAUSE;

        // 0 games won, 1 games played, 2 tournaments won, 3 tournaments played, 5 win streak,
        // 6 total winnings.
        int[] stats = PlayerPrefsX.GetIntArray("Stats");
        stats[1]++;
        stats[0] += won ? 1 : 0;
        stats[5] = won ? stats[5] + 1 : 0;

        if (!gameController.isTournament)
        {
            if (won)
                Pay(stats, propertiesManager.i1vs1Prize[casinoIndex], "1vs1TrophyWon", casinoIndex);
            PlayerPrefsX.SetIntArray("Stats", stats);
            uiController.CallWinLostScreen(winner, casinoIndex, winTxt);
            return;
        }

        int round = PlayerPrefs.GetInt("TournamentRound") + 1;
        if (won && round < gameController.tournamentRounds.Length)
        {
            PlayerPrefs.SetInt("TournamentRound", round);
            PlayerPrefsX.SetIntArray("Stats", stats);
            uiController.CallTournamentRound();
            return;
        }

        stats[3]++;
        if (won)
        {
            stats[2]++;
            Pay(stats, propertiesManager.tournamentPrize[casinoIndex], "TournamentTrophyWon", casinoIndex);
        }
        PlayerPrefs.SetInt("TournamentRound", 0);
        PlayerPrefsX.SetIntArray("Stats", stats);
        uiController.CallTournamentWinLostScreen(winner, casinoIndex, winTxt);
    }

    private void Pay(int[] stats, int prize, string trophyKey, int casinoIndex)
    {
        propertiesManager.AddMoney(prize);
        stats[6] += prize;

        int[] trophies = PlayerPrefsX.GetIntArray(trophyKey);
        trophies[casinoIndex] = 1;
        PlayerPrefsX.SetIntArray(trophyKey, trophies);
    }
}
