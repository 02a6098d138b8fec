// Stand-in for Unity's Camera, Sprite, SpriteRenderer, AudioSource, Time and Application: only
// what the game's scripts and the host call. Nothing is drawn or played.
using System;

namespace UnityEngine
{
    public class Camera : Component
    {
    }

    /// <summary>A blank placeholder picture: only its name tells what it stands for.</summary>
    public class Sprite
    {
        public string name;

        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>Plays nothing; only remembers whether it would be playing.</summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends when it hears it.</summary>
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
