using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Snaps a venue scroll to the nearest window each frame; the window it rests on is the chosen
/// venue.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
    public ScrollRect scrollRect;
    public GameController gameController;
    public int windowCount = 5;
    // Share of the way to the target covered each frame.
    public float snapSpeed = 0.3f;

    private bool lerpToFirst = false;

    private void Update()
    {
        float step = 1f / (windowCount - 1);
        float position = scrollRect.horizontalNormalizedPosition;
        int window = lerpToFirst ? 0 : Mathf.RoundToInt(position / step);
        float target = window * step;

        if (Mathf.Abs(target - position) < 0.001f)
        {
            position = target;
            lerpToFirst = false;
        }
        scrollRect.horizontalNormalizedPosition = Mathf.Lerp(position, target, snapSpeed);

        gameController.casinoIndex = window;
    }

    /// <summary>
    /// Moves the scroll back to the first window over the next frames.
    /// </summary>
    public void LerpToFirst()
    {
        lerpToFirst = true;
    }
}
