/*
 * Walks the menu, score and game scenes. Any key leaves Menu for Score at once, and Score hands
 * over after 4.5 to 5.5 s: to Game while lives remain, and back to Menu when none do.
 */
using UnityEngine;
using Xunit;

public class ArcadeTests
{
    [Fact]
    public void AnyKeyOnTheMenuLoadsTheScore()
    {
        Harness.Start("Menu");
        Harness.Run(0.5f);
        Assert.Equal("Menu", EngineHost.ActiveScene);
        Harness.Press("Space");
        Assert.Equal("Score", EngineHost.ActiveScene);
    }

    [Fact]
    public void ScoreWithLivesLeftLoadsTheGame()
    {
        Harness.Start("Menu");
        Harness.Press("Return");
        Assert.Equal("Score", EngineHost.ActiveScene);
        Harness.Run(4.5f);
        Assert.Equal("Score", EngineHost.ActiveScene);
        Harness.Run(1f);
        Assert.Equal("Game", EngineHost.ActiveScene);
    }

    [Fact]
    public void ScoreWithNoLivesLeftDropsTheRunAndReturnsToTheMenu()
    {
        Harness.Start("Menu");
        Harness.Press("Space");
        GameObject vars = GameObject.Find("GameVarsObject");
        GameVarsObject.Lives = 0;
        Harness.Run(5.5f);
        Assert.Equal("Menu", EngineHost.ActiveScene);
        // The run's GameVarsObject is destroyed, and exactly one other stands in its place on the
        // menu.
        Assert.True(vars == null);
        Assert.Single(Object.FindObjectsOfType<GameVarsObject>());
    }
}
