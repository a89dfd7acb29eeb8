using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in keeps its state in statics
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's host, with the commands a player would type.
/// </summary>
public abstract class Play
{
    readonly StringWriter output = new StringWriter();
    protected readonly Host host;

    protected Play()
    {
        // A new process: the game's statics as they start
        GlobalVariables.levelID = 1;
        GlobalVariables.isMuted = false;
        GlobalVariables.gameOverCount = 0;
        Console.SetOut(output);
        host = new Host();
    }

    // Carries out the lines and returns what they printed; a script error fails the test
    protected string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines) host.Run(line);
        string printed = output.ToString().Substring(start);
        Assert.DoesNotContain("Exception", printed);
        return printed;
    }

    // The menu open, with this many levels unlocked
    protected void Menu(int unlocked = 1)
    {
        Run("wait 2.1");
        for (int i = 1; i < unlocked; i++) Run("click PlayerPrefManager.UnlockNextLevel");
    }

    // Play of a level just started after its countdown
    protected void Playing(int levelID, int unlocked = 2)
    {
        Menu(unlocked);
        Run("click MainMenuHUDManager.OnLoadLevelButton " + levelID, "wait 3.1");
    }

    // The game-over panel of a lost level, with no revive offered
    protected void AssertLost()
    {
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal("gameOver_0", Sprite("Background"));
        Assert.False(Shown("CountDownReward"));
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected GameObject Find(string name) => host.Find(name);
    protected bool Shown(string name) => Find(name).activeInHierarchy;
    protected string Text(string name) => Find(name).GetComponent<Text>().text;
    protected string Sprite(string name) => Find(name).GetComponent<Image>().sprite?.name;
    protected bool Unlocked(string name) => Find(name).GetComponent<Button>().interactable;
    protected string State(string name) => Find(name).GetComponent<Animator>().currentState;
}
