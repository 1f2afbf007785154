using System.Text.RegularExpressions;
using Xunit;

// The engine's state is static: one test at a time, each loading its own scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Types commands into the example, as a person at its prompt would, and keeps the last screen.
/// </summary>
static class Play
{
    public static string Screen;

    public static string Load(string scene)
    {
        Assert.True(Scenes.Load(scene));
        return Screen = UnityEngine.Engine.ScreenText();
    }

    public static string Run(params string[] commands)
    {
        foreach (string command in commands)
            Screen = Scenes.Command(command);
        return Screen;
    }

    // Clicks the first button on the screen whose text starts with the text given.
    public static string Press(string button)
    {
        Match match = Regex.Match(Screen, @"\[(\d+)\] " + Regex.Escape(button));
        Assert.True(match.Success, button + " is not on the screen:\n" + Screen);
        return Run("click " + match.Groups[1].Value);
    }
}
