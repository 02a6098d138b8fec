/*
 * Holds a ball's type, number and moving flag as plain properties for other scripts to set and
 * read; it has no behaviour of its own.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private int ballType;
    private int ballNumber;
    private bool isMoving = false;


    //GETTERS, SETTERS
    public int BallType
    {
        set { ballType = value; }
        get { return ballType; }
    }

    public int BallNumber
    {
        set { ballNumber = value; }
        get { return ballNumber; }
    }

    public bool IsMoving
    {
        set { isMoving = value; }
        get { return isMoving; }
    }
}
