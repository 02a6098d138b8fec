using UnityEngine;

/// <summary>
/// The ghost ball object of the computer opponent's aim; AIController holds it and nothing calls a
/// member of it.
/// </summary>
public class GhostBallController : MonoBehaviour
{
}
