/*
 * Drives the Menu scene through named buttons and inputs, with a frame after each step. Shown
 * tells which canvases and figures are visible, and the tests check selections, StaticClass
 * settings and scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void CoopShowsTheModesWithNormalSelected()
    {
        Open("Menu");
        Click("Coop");
        Assert.Null(Shown("Menu Canvas"));
        Assert.NotNull(Shown("Coop Canvas"));
        Assert.Same(Find<Button>("Normal"), Button.selected);
    }

    [Theory]
    [InlineData("Normal", false, false)]
    [InlineData("HardCore", true, false)]
    [InlineData("Versus", false, true)]
    public void ModesSetStaticClassAndLeadToPlayerSelection(string mode, bool hardCore, bool versus)
    {
        Open("Menu");
        // Versus is on the main menu; Normal and HardCore are reached through Coop.
        if (mode != "Versus")
            Click("Coop");
        Click(mode);
        // hardCoreMode is not reset between tests, so the Normal and Versus rows show their
        // buttons clear it.
        Assert.Equal(hardCore, StaticClass.hardCoreMode);
        Assert.Equal(versus, StaticClass.versusMode);
        Assert.NotNull(Shown("Player Selection"));
        Assert.Null(Shown("Figure 1"));
    }

    [Fact]
    public void TutorialLoadsItsSceneAndSelectClosesItsCanvas()
    {
        Open("Menu");
        Click("Tutorial");
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Frames(0.02f);
        Assert.True(Find<Canvas>("Tutorial Canvas").enabled);
        Press("Select1");
        Assert.False(Find<Canvas>("Tutorial Canvas").enabled);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Open("Menu");
        Click("Quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void PlayersJoinSwitchFigureAndConfirmBeforeStart()
    {
        Open("Menu");
        Click("Coop");
        Click("Normal");
        // The first Select1 joins player 1 as a half-transparent figure. Holding Horizontal1 for
        // 10 frames moves to character 1, and a second Select1 confirms.
        Press("Select1");
        Assert.NotNull(Shown("Figure 1"));
        Assert.Null(Shown("Panel 1"));
        Assert.Null(Shown("Start"));
        Assert.Equal(0.5f, Find<Renderer>("Cloth").materials[0].color.a);

        Hold("Horizontal1", 1, 0.2f);
        Assert.Equal(1, StaticClass.charactersSelected[0]);
        Assert.NotNull(Shown("Alchemist"));

        Press("Select1");
        Assert.Equal(1f, Find<Renderer>("Alchemist").material.color.a);
        Assert.True(Find<Animator>("Figure 1").GetBool("PlayerSelected"));
        Assert.Same(Find<Button>("Start"), Button.selected);
        Assert.Equal(1, StaticClass.playersSelected);

        // A player who has joined but not confirmed hides Start until their second press.
        Press("Select2");
        Assert.Null(Shown("Start"));
        Press("Select2");
        Assert.Equal(2, StaticClass.playersSelected);

        // timeScale is zeroed first, so the check shows Start sets it back to 1.
        Time.timeScale = 0;
        Click("Start");
        Assert.Equal("Labor", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void VersusStartsOnlyWithTwoPlayers()
    {
        Open("Menu");
        Click("Versus");
        // Each input pressed twice joins and confirms a player; one player is not enough for Start
        // in versus.
        Press("mouse0");
        Press("mouse0");
        Assert.Null(Shown("Start"));
        Press("Select3");
        Press("Select3");
        Assert.NotNull(Shown("Start"));
    }
}
