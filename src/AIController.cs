/*
 * Chooses shots and cue-ball placements for a computer-controlled player on a pool table. Start
 * caches the ball radius, the pocket target objects, the tagged balls and the table's X/Z bounds,
 * and every later geometric test depends on these, so Start must have run first. GetGhostBall and
 * GetCueBallPlacePosition each build candidate ghost-ball positions, one per object ball and
 * pocket. They narrow these through sphere-cast checks for blocking balls and return a random pick
 * from the narrowest set that is not empty. HitBallAI then applies an impulse to the cue ball
 * toward a chosen ghost position. The intermediate candidate lists are kept in fields and replaced
 * on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIController : MonoBehaviour
{
    public GameObject cueBall;
    public GameObject ghostPocketsGO;
    public GameObject ballsGO;
    public GhostBallController ghostBallController;
    public BallManager ballManager;
    /// <summary>
    /// Object whose MeshRenderer bounds and position define the table rectangle used by the edge
    /// checks and the fallback placement spots.
    /// </summary>
    public GameObject tableSize;
    public Camera camera;

    /// <summary>
    /// Cached in Start from the cue ball's collider; used as the sphere-cast radius and, doubled,
    /// as the spacing between a ghost ball and its object ball.
    /// </summary>
    private float ballRadius;
    private float ballDiameter;

    /// <summary>
    /// One child per pocket target, in hierarchy order; each candidate shot aims an object ball at
    /// one of these positions.
    /// </summary>
    private List<GameObject> ghostPockets = new List<GameObject>();
    private List<GameObject> balls = new List<GameObject>();

    /// <summary>
    /// Result of the latest GetCueBallPlacePosition call, reset to null at its start.
    /// </summary>
    private GhostBall ghostBall;
    /// <summary>
    /// Candidates from the latest GetGhostBall call whose cue-to-ghost path is clear.
    /// GetCueBallPlacePosition uses locals with the same names, so these fields only ever reflect
    /// GetGhostBall.
    /// </summary>
    private List<GhostBall> ghostBallcueBallNoIntersect;
    private List<GhostBall> ghostBalls;
    private List<GhostBall> ballHoleNoIntersect;

    private float tableMinX, tableMaxX, tableMinZ, tableMaxZ;
    private float tableWidth, tableHeight;

    /// <summary>
    /// Placement candidates from the latest GetCueBallPlacePosition call: the good list keeps those
    /// that neither overlap a ball nor fall inside the table margin.
    /// </summary>
    private List<GhostBall> goodPlacePositions;
    private List<GhostBall> placePositions;

    private void Start()
    {
        // Uses world-space collider extents, so the radius includes the cue ball's scale.
        ballRadius = cueBall.GetComponent<SphereCollider>().bounds.extents.x;
        ballDiameter = ballRadius * 2;

        foreach (Transform child in ghostPocketsGO.transform)
        {
            ghostPockets.Add(child.gameObject);
        }

        foreach (Transform child in ballsGO.transform)
        {
            // Only children tagged Ball are kept; any other children of ballsGO are ignored.
            if (child.tag == "Ball")
            {
                balls.Add(child.gameObject);
            }
        }

        // The rectangle is the renderer's world-space bounds size, centered on the transform
        // position rather than on the bounds center.
        tableMinX = tableSize.transform.position.x - tableSize.GetComponent<MeshRenderer>().bounds.size.x / 2;
        tableMaxX = tableSize.transform.position.x + tableSize.GetComponent<MeshRenderer>().bounds.size.x / 2;

        tableMinZ = tableSize.transform.position.z - tableSize.GetComponent<MeshRenderer>().bounds.size.z / 2;
        tableMaxZ = tableSize.transform.position.z + tableSize.GetComponent<MeshRenderer>().bounds.size.z / 2;

        tableWidth = tableMaxX * 2;
        tableHeight = tableMaxZ * 2;
    }

    /// <summary>
    /// Measures the angle between from and to, signs it by which side of normal their cross product
    /// falls on, then shifts it by 180 into [0, 360]. Because of the shift, vectors pointing the
    /// same way give 180 and opposite vectors give 0 or 360. Example: an unsigned 150° gives 330
    /// when the cross product points along normal and 30 when it points against it.
    /// </summary>
    public static float SignedAngle(Vector3 from, Vector3 to, Vector3 normal)
    {
        // angle in [0,180]
        float angle = Vector3.Angle(from, to);
        // angle in [-180,180]
        float signed_angle = angle * Mathf.Sign(Vector3.Dot(normal, Vector3.Cross(from, to)));
        // angle in [0,360]

        return signed_angle + 180;
    }

    void Update()
    {
    }

    private void DrawDebugLines()
    {
        // Outlines the cached table rectangle at height 2 for one frame, one colour per side, so
        // the bounds computed in Start can be inspected in the Scene view.
        Debug.DrawLine(new Vector3(tableMinX, 2.0f, tableMinZ), new Vector3(tableMaxX, 2.0f, tableMinZ), Color.cyan);
        Debug.DrawLine(new Vector3(tableMinX, 2.0f, tableMaxZ), new Vector3(tableMaxX, 2.0f, tableMaxZ), Color.yellow);
        Debug.DrawLine(new Vector3(tableMinX, 2.0f, tableMinZ), new Vector3(tableMinX, 2.0f, tableMaxZ), Color.magenta);
        Debug.DrawLine(new Vector3(tableMaxX, 2.0f, tableMinZ), new Vector3(tableMaxX, 2.0f, tableMaxZ), Color.red);
    }

    /// <summary>
    /// Function that checks where a ball is out of bounds
    /// </summary>
    /// <param name="position">Position of the ball located within the table</param>
    /// <returns>returns true if ball is outside the table</returns>
    private bool IsOutOfTable(Vector3 position)
    {
        // Uses a margin of one ball diameter from each edge and is inclusive. Example: with
        // tableMinX = -1 and a diameter of 0.1, any x at or below -0.9 counts as out.
        if (position.x <= tableMinX + ballDiameter ||
            position.x >= tableMaxX - ballDiameter ||
            position.z <= tableMinZ + ballDiameter ||
            position.z >= tableMaxZ - ballDiameter)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds at most one candidate per pocket for the given object ball, keeping only those whose
    /// cut angle is 50° or less.
    /// </summary>
    private List<GhostBall> GetGhostBalls(GameObject ball)
    {
        List<GhostBall> ghostBalls = new List<GhostBall>();

        int count = ghostPockets.Count;

        for (int i = 0; i < count; i++)
        {
            Vector3 ghostPocketPosition = ghostPockets[i].transform.position;

            // The ghost ball sits one diameter behind the object ball, on the line pointing away
            // from the pocket. That is where the cue ball's center must be at contact to send the
            // object ball toward the pocket.
            Vector3 ghostBallPosition = ball.transform.position - ballDiameter * (ghostPocketPosition - ball.transform.position).normalized;

            // from follows the cue ball's travel and to points from the pocket back to the ghost,
            // so a dead-straight shot makes them opposite.
            Vector3 from = ghostBallPosition - cueBall.transform.position;
            Vector3 to = ghostBallPosition - ghostPocketPosition;

            float angle = SignedAngle(from, to, Vector3.up);

            // After SignedAngle's shift, opposite vectors land near 0 or 360, so both windows
            // together accept an unsigned angle of at least 130°. Example: an unsigned 140° maps
            // to 320 or 40 and is kept; an unsigned 120° maps to 300 or 60 and is dropped.
            if ((angle >= 0 && angle <= 50) || (angle >= 310 && angle <= 360))
            {
                GhostBall ghB = new GhostBall();
                ghB.GhostPocketPosition = ghostPocketPosition;
                ghB.BallOnPosition = ball.transform.position;
                ghB.BallOn = ball;
                ghB.Position = ghostBallPosition;
                // Stores the distance from the cue ball to the pocket, not to the ghost ball.
                ghB.GhostPocketDistance = Vector3.Distance(cueBall.transform.position, ghostPocketPosition);

                ghostBalls.Add(ghB);
            }
        }

        return ghostBalls;
    }

    /// <summary>
    /// Picks a ghost ball to aim at among validBalls. Candidates pass two filters in turn: the cue
    /// ball's path to the ghost is clear, then the object ball's path to its pocket is clear. The
    /// pick is random within the most filtered set that is not empty, falling back to less filtered
    /// sets and then to a straight hit at a random valid ball. The result is null only when
    /// validBalls is empty.
    /// </summary>
    public GhostBall GetGhostBall(List<GameObject> validBalls)
    {
        GhostBall ghBall = null;
        System.Random rand = new System.Random();

        int countValidBalls = validBalls.Count;
        int count = balls.Count;

        // These lists are fields replaced on each call, so after returning they still hold this
        // call's intermediate results.
        ghostBalls = new List<GhostBall>();
        ghostBallcueBallNoIntersect = new List<GhostBall>();
        ballHoleNoIntersect = new List<GhostBall>();

        for (int i = 0; i < countValidBalls; ++i)
        {
            List<GhostBall> ghosts = GetGhostBalls(validBalls[i]);

            int c = ghosts.Count;
            for (int gh = 0; gh < c; gh++)
            {
                ghostBalls.Add(ghosts[gh]);
            }
        }

        int countGhost = ghostBalls.Count;

        for (int i = 0; i < countGhost; i++)
        {
            if (IsBallBetweenGhostAndCue(ghostBalls[i]) == false)
            {
                ghostBallcueBallNoIntersect.Add(ghostBalls[i]);
            }
        }

        int ghostBallcueBallNoIntersectCount = ghostBallcueBallNoIntersect.Count;

        ballHoleNoIntersect.Clear();

        for (int i = 0; i < ghostBallcueBallNoIntersectCount; i++)
        {
            if (IsBallBetweenBallOnAndHole(ghostBallcueBallNoIntersect[i]) == false)
            {
                ballHoleNoIntersect.Add(ghostBallcueBallNoIntersect[i]);
            }
        }

        int ballHoleNoIntersectCount = ballHoleNoIntersect.Count;

        int ran = 0;

        // The upper bound of Next is exclusive, so ran is always a valid index into the list it
        // picks from.
        if (ballHoleNoIntersectCount > 0)
        {
            ran = rand.Next(0, ballHoleNoIntersectCount);
            ghBall = ballHoleNoIntersect[ran];
        }
        else if (ghostBallcueBallNoIntersectCount > 0)
        {
            ran = rand.Next(0, ghostBallcueBallNoIntersectCount);
            ghBall = ghostBallcueBallNoIntersect[ran];
        }
        else if (countGhost > 0)
        {
            ran = rand.Next(0, countGhost);
            ghBall = ghostBalls[ran];
        }
        else if (countValidBalls > 0)
        {
            // No pocket shot passed the angle test for any ball, so the AI hits a random valid
            // ball straight on. GhostPocketPosition is left unset in this case.
            ran = rand.Next(0, countValidBalls);

            GhostBall ghB = new GhostBall();
            ghB.BallOnPosition = validBalls[ran].transform.position;
            ghB.BallOn = validBalls[ran];
            // The ghost sits one diameter in front of the ball on the line from the cue ball.
            ghB.Position = validBalls[ran].transform.position - ballDiameter * (validBalls[ran].transform.position - cueBall.transform.position).normalized;
            // With no pocket involved, this holds the distance from the cue ball to the object
            // ball.
            ghB.GhostPocketDistance = Vector3.Distance(cueBall.transform.position, validBalls[ran].transform.position);

            ghBall = ghB;
        }

        return ghBall;
    }

    /// <summary>
    /// Returns the candidate whose object ball is nearest its pocket; ties keep the earlier entry
    /// because the comparison is strict. An empty list leaves the index at 0, which is out of range
    /// and throws.
    /// </summary>
    private GhostBall GetClosestGhostBallToHole(List<GhostBall> ghostBalls)
    {
        int appropriateIndex = 0;

        int countGhostBall = ghostBalls.Count;
        float closestGhostBallDistanceToHole = float.MaxValue;

        for (int i = 0; i < countGhostBall; i++)
        {
            float dist = Vector3.Distance(ghostBalls[i].BallOnPosition, ghostBalls[i].GhostPocketPosition);
            if (dist < closestGhostBallDistanceToHole)
            {
                appropriateIndex = i;
                closestGhostBallDistanceToHole = dist;
            }
        }

        return ghostBalls[appropriateIndex];
    }

    /// <summary>
    /// Same test as IsBallBetweenGhostAndCue, but the cast starts from the proposed cue placement
    /// instead of the cue ball's current position.
    /// </summary>
    private bool IsBallBetweenGhostAndPlace(GhostBall ghostBall)
    {
        Vector3 cuePosition = ghostBall.CuePlacePosition;
        Vector3 ghostPosition = ghostBall.Position;

        float distance = Vector3.Distance(cuePosition, ghostPosition);

        Ray ray = new Ray(cuePosition, ghostPosition - cuePosition);

        if (Physics.SphereCast(ray, ballRadius, out RaycastHit raycastHit, 1000))
        {
            if (Vector3.Distance(raycastHit.transform.position, ghostBall.CuePlacePosition) < distance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sphere-casts a ball-sized sphere from the cue ball toward the ghost and reports a block only
    /// when the first hit object's center is closer to the cue ball than the ghost is. The object
    /// ball lies one diameter beyond the ghost on this line, so hitting it first does not count as
    /// a block. No hit within 1000 units means the path is clear.
    /// </summary>
    private bool IsBallBetweenGhostAndCue(GhostBall ghostBall)
    {
        Vector3 cuePosition = cueBall.transform.position;
        Vector3 ghostPosition = ghostBall.Position;

        float distance = Vector3.Distance(cuePosition, ghostPosition);

        Ray ray = new Ray(cuePosition, ghostPosition - cuePosition);

        if (Physics.SphereCast(ray, ballRadius, out RaycastHit raycastHit, 1000))
        {
            if (Vector3.Distance(raycastHit.transform.position, cueBall.transform.position) < distance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Unlike the two cue-path checks, this compares the sphere's travel distance at impact, not
    /// the hit object's center, with the distance from the object ball to the pocket.
    /// </summary>
    private bool IsBallBetweenBallOnAndHole(GhostBall ghostBall)
    {
        Vector3 ballOnPosition = ghostBall.BallOnPosition;
        Vector3 ghostPocketPosition = ghostBall.GhostPocketPosition;

        float distance = Vector3.Distance(ballOnPosition, ghostPocketPosition);

        Ray ray = new Ray(ballOnPosition, ghostPocketPosition - ballOnPosition);

        if (Physics.SphereCast(ray, ballRadius, out RaycastHit raycastHit, 1000))
        {
            if (raycastHit.distance < distance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Applies a fixed impulse of 0.5 toward the ghost position; only the direction depends on the
    /// target, so shot strength does not grow with distance.
    /// </summary>
    public void HitBallAI(Vector3 ghostPosition)
    {
        Vector3 newForwardVector = ghostPosition - cueBall.transform.position;

        Vector3 force = newForwardVector.normalized * 0.5f;

        cueBall.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
    }

    /// <summary>
    /// For each pocket, proposes placing the cue ball two diameters behind the object ball on the
    /// pocket line, with the ghost one diameter behind the ball. Example: ball at the origin,
    /// pocket along +x, diameter 0.1 gives the ghost at x = -0.1 and the placement at x = -0.2. No
    /// angle filter is needed because the line is straight by construction.
    /// </summary>
    public List<GhostBall> GetCueBallPlacePositions(GameObject ball)
    {
        List<GhostBall> ghostBalls = new List<GhostBall>();

        int count = ghostPockets.Count;

        for (int i = 0; i < count; i++)
        {
            Vector3 ghostPocketPosition = ghostPockets[i].transform.position;

            Vector3 ghostBallPosition = ball.transform.position - ballDiameter * (ghostPocketPosition - ball.transform.position).normalized;
            Vector3 cuePosition = ball.transform.position - ballDiameter * 2 * (ghostPocketPosition - ball.transform.position).normalized;

            GhostBall ghB = new GhostBall();
            ghB.GhostPocketPosition = ghostPocketPosition;
            ghB.BallOnPosition = ball.transform.position;
            ghB.BallOn = ball;
            ghB.Position = ghostBallPosition;
            ghB.CuePlacePosition = cuePosition;

            ghostBalls.Add(ghB);
        }

        return ghostBalls;
    }

    /// <summary>
    /// Chooses where to place the cue ball and which ball to aim at. A candidate from
    /// GetCueBallPlacePositions is kept if its spot neither touches a ball nor lies in the table
    /// margin. The survivors are then filtered for a clear placement-to-ghost path and a clear
    /// ball-to-pocket path, and the pick is random within the most filtered set that is not empty.
    /// </summary>
    public GhostBall GetCueBallPlacePosition(List<GameObject> validBalls)
    {
        int countValidBalls = validBalls.Count;

        placePositions = new List<GhostBall>();
        goodPlacePositions = new List<GhostBall>();
        ghostBall = null;

        List<GhostBall> ghostBallNotOutTable = new List<GhostBall>();
        // These locals hide the fields with the same names, so the fields filled by GetGhostBall
        // stay as they were.
        List<GhostBall> ghostBallcueBallNoIntersect = new List<GhostBall>();
        List<GhostBall> ballHoleNoIntersect = new List<GhostBall>();

        for (int i = 0; i < countValidBalls; ++i)
        {
            List<GhostBall> ghosts = GetCueBallPlacePositions(validBalls[i]);

            int c = ghosts.Count;
            for (int gh = 0; gh < c; gh++)
            {
                placePositions.Add(ghosts[gh]);
            }
        }

        for (int i = 0; i < placePositions.Count; i++)
        {
            if (!IsOnAnotherBall(placePositions[i].CuePlacePosition) &&
                !IsOutOfTable(placePositions[i].CuePlacePosition))
            {
                goodPlacePositions.Add(placePositions[i]);
            }
        }

        for (int i = 0; i < goodPlacePositions.Count; i++)
        {
            if (!IsBallBetweenGhostAndPlace(goodPlacePositions[i]))
            {
                ghostBallcueBallNoIntersect.Add(goodPlacePositions[i]);
            }
        }

        for (int i = 0; i < ghostBallcueBallNoIntersect.Count; i++)
        {
            if (!IsBallBetweenBallOnAndHole(ghostBallcueBallNoIntersect[i]))
            {
                ballHoleNoIntersect.Add(ghostBallcueBallNoIntersect[i]);
            }
        }

        int ran = 0;

        System.Random r = new System.Random();

        if (ballHoleNoIntersect.Count > 0)
        {
            ran = r.Next(0, ballHoleNoIntersect.Count);
            ghostBall = ballHoleNoIntersect[ran];
        }
        else if (ghostBallcueBallNoIntersect.Count > 0)
        {
            ran = r.Next(0, ghostBallcueBallNoIntersect.Count);
            ghostBall = ghostBallcueBallNoIntersect[ran];
        }
        else if (goodPlacePositions.Count > 0)
        {
            ran = r.Next(0, goodPlacePositions.Count);
            ghostBall = goodPlacePositions[ran];
        }
        else if (validBalls.Count > 0)
        {
            GhostBall gb = new GhostBall();
            // When no placement passed the table checks, the cue ball goes to the first free spot
            // on the table's center line in Z: eight radii inside the left edge, then the center,
            // then eight radii inside the right edge. If all three are occupied, CuePlacePosition
            // is not assigned.
            Vector3 posCueLeft = new Vector3(tableMinX + 8 * ballRadius, cueBall.transform.position.y, tableSize.transform.position.z);
            Vector3 posCueMid = new Vector3(tableSize.transform.position.x, cueBall.transform.position.y, tableSize.transform.position.z);
            Vector3 posCueRight = new Vector3(tableMaxX - 8 * ballRadius, cueBall.transform.position.y, tableSize.transform.position.z);

            ran = r.Next(0, validBalls.Count);

            gb.BallOnPosition = validBalls[ran].transform.position;
            gb.BallOn = validBalls[ran];
            // In this fallback the aim point is the object ball's own center rather than a ghost
            // offset.
            gb.Position = validBalls[ran].transform.position;

            if (!IsOnAnotherBall(posCueLeft))
            {
                gb.CuePlacePosition = posCueLeft;
            }
            else if (!IsOnAnotherBall(posCueMid))
            {
                gb.CuePlacePosition = posCueMid;
            }
            else if (!IsOnAnotherBall(posCueRight))
            {
                gb.CuePlacePosition = posCueRight;
            }

            ghostBall = gb;
        }

        // If validBalls is empty, this returns null.
        return ghostBall;
    }

    /// <summary>
    /// Function that checks if CueBall is placed appropriatelly
    /// </summary>
    /// <param name="position">Position of cue ball for placing</param>
    /// <returns></returns>
    private bool IsOnAnotherBall(Vector3 position)
    {
        // Becomes true as soon as any ball in ballManager.ballsOnTable has its center closer than
        // one diameter to position, meaning the two would overlap. An empty list gives false, and
        // exactly one diameter apart counts as free.
        bool returnValue = false;

        int count = ballManager.ballsOnTable.Count;

        for (int i = 0; i < count; ++i)
        {
            float dist = Vector3.Distance(position, ballManager.ballsOnTable[i].transform.position);

            if (dist < (ballRadius * 2))
            {
                returnValue = true;
                break;
            }
        }

        return returnValue;
    }
}
