using System;

/// <summary>
/// The start: builds the scene, prints the screen, then carries out one command a line from
/// standard input until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameHost host = new GameHost();
        Console.Write(host.Step(""));

        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
            Console.Write(host.Step(line));
    }
}
