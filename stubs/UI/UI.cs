// Stand-in for Unity's UI (Text, Image, Button, ScrollRect): only what the game's scripts and the
// host call. Nothing is drawn; the host prints what each element shows.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>The host lets a button be tapped only while it is interactable.</summary>
    public class Button : Component
    {
        public bool interactable = true;
    }

    public class ScrollRect : Component
    {
        public Vector2 normalizedPosition = new Vector2(0, 1);

        public float horizontalNormalizedPosition
        {
            get { return normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, normalizedPosition.y); }
        }
    }
}
