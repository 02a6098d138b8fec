using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh from no saved data, through the host's scene.
/// </summary>
public abstract class HostTest
{
    protected readonly GameHost host;
    protected readonly UIController ui;

    protected HostTest()
    {
        PlayerPrefs.DeleteAll();
        host = new GameHost();
        ui = host.ui;
        host.Step("");
    }

    /// <summary>
    /// Carries out the lines as typed into the host and gives the last screen.
    /// </summary>
    protected string Do(params string[] lines)
    {
        string screen = "";
        foreach (string line in lines)
            screen = host.Step(line);
        return screen;
    }
}
