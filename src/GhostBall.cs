using UnityEngine;

/// <summary>
/// One shot the computer opponent may take: where the cue ball must touch (the ghost ball), the
/// object ball and its pocket, and where to place the cue ball when it is in hand.
/// </summary>
public class GhostBall
{
    private Vector3 position;
    private GameObject ballOn;
    private Vector3 ballOnPosition;
    private Vector3 ghostPocketPosition;
    private float ghostPocketDistance;
    private Vector3 cuePlacePosition;


    //GETTERS, SETTERS
    public Vector3 Position
    {
        set { position = value; }
        get { return position; }
    }

    public GameObject BallOn
    {
        set { ballOn = value; }
        get { return ballOn; }
    }

    public Vector3 BallOnPosition
    {
        set { ballOnPosition = value; }
        get { return ballOnPosition; }
    }

    public Vector3 GhostPocketPosition
    {
        set { ghostPocketPosition = value; }
        get { return ghostPocketPosition; }
    }

    public float GhostPocketDistance
    {
        set { ghostPocketDistance = value; }
        get { return ghostPocketDistance; }
    }

    public Vector3 CuePlacePosition
    {
        set { cuePlacePosition = value; }
        get { return cuePlacePosition; }
    }
}
