/*
 * Base for the game tests. Each test object points PlayerPrefs at a fresh temporary file and
 * captures the console, so saved values and printed output belong to that test alone. Dispose
 * restores the console and deletes the file. Tests run one at a time because the screen, language,
 * console and engine state are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game in the example's scene, over saved values of its own, and reads what it printed.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    readonly TextWriter _console = Console.Out;
    protected Scene Scene;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
        Console.SetOut(Output);
        Screen.width = 1080;
        Screen.height = 1920;
        Application.systemLanguage = SystemLanguage.English;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>Starts the program, over saved values such as "curSelect=2 bestLevel=3" when given, and waits.</summary>
    protected void Start(string prefs = null, float wait = 4)
    {
        // Spaces become line breaks, giving the key=value lines that PlayerPrefs reads. With no
        // prefs the file is left alone, so a later Start reuses the earlier values.
        if (prefs != null) File.WriteAllText(Prefs, prefs.Replace(' ', '\n'));
        Scene = Scene.Load();
        Scene.Wait(wait);
    }

    protected static GameDataManager.GameParam Param => GameDataManager.gameParam;
    protected string Printed => Output.ToString();
    protected Button Button(string name) => Scene.UI.ButtonPanel.transform.Find(name).GetComponent<Button>();
    protected float[] Angles() => Scene.Balls.Select(b => b.transform.eulerAngles.z).ToArray();
    /// <summary>
    /// A link counts as shown while its sprite's alpha is above one half, so a line partway through
    /// a fade counts by the side of 0.5 it is on.
    /// </summary>
    protected int VisibleLines() => Scene.Lines.Lines_TypeA.Count(l => l.GetComponent<SpriteRenderer>().color.a > 0.5f);

    protected void AssertAngles(params float[] expected)
    {
        for (int i = 0; i < expected.Length; i++)
            Assert.InRange(Mathf.DeltaAngle(expected[i], Angles()[i]), -0.05f, 0.05f);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        File.Delete(Prefs);
    }
}
