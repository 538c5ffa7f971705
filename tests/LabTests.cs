/*
 * Checks the Labor scene apart from glass handling: player colours and spawn points, the lamp,
 * buying and the money display, the end of a round, pausing, new glasses and the potion tables.
 * Money starts at 100 and a glass costs 10. Some tests set Game.money directly or read private
 * state by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LabTests : SceneTest
{
    [Fact]
    public void EinsteinIsColouredByItsPlayer()
    {
        StaticClass.playersSelected = 3;
        Open("Labor");
        // Colours are checked one frame after Open; the names match because the stub's material
        // copies keep them.
        Frames(0.02f);
        for (int number = 1; number <= 3; number++)
        {
            var renderers = PlayerNumber(number).GetComponentsInChildren<Renderer>();
            Assert.Equal("cloth " + number, renderers[0].material.name);
            Assert.Equal(new[] { "outer button " + number, "inner button " + number }, renderers[1].materials.Select(m => m.name));
        }
        // In Menu, the third figure must be shown and must wear cloth 3.
        Open("Menu");
        Assert.Equal("cloth 3", Shown("Figure 3").GetComponentsInChildren<Renderer>()[0].material.name);
    }

    [Fact]
    public void ExtraPlayersSpawnWithTheirNumbers()
    {
        StaticClass.playersSelected = 4;
        Open("Labor");
        Assert.Equal(new Vector3(2, 1, 0), PlayerNumber(3).transform.position);
        Assert.Equal(new Vector3(0, 1, -2), PlayerNumber(4).transform.position);
    }

    [Fact]
    public void LampBlinks()
    {
        Open("Labor");
        // Open's frame plus 16 more make 0.34 s, when the two spheres differ; at 0.64 s sphere 1
        // is yellow too.
        Frames(0.32f);
        Assert.Equal("white", Find<Renderer>("Sphere 1").material.name);
        Assert.Equal("yellow", Find<Renderer>("Sphere 2").material.name);
        Frames(0.3f);
        Assert.Equal("yellow", Find<Renderer>("Sphere 1").material.name);
    }

    [Fact]
    public void BuyingNeedsTheTruckAndFillsTheFreeSlotsForTenEach()
    {
        Open("Labor");
        var truck = Shown("Truck").transform;
        // With the truck at z = 20, a purchase does nothing and money stays at 100.
        truck.position = new Vector3(0, 0.5f, 20);
        CarryTo(0);
        Press("Buy1");
        Assert.Equal(100, Game.GetMoney());

        truck.position = new Vector3(0, 0.5f, 6.2f);
        // Four presses spend only 30, which is three glasses at 10, after which every slot holds
        // one child; Money shows the change, -30.
        for (int i = 0; i < 4; i++)
            Press("Buy1");
        Assert.Equal(70, Game.GetMoney());
        Assert.Equal("-30", Find<Text>("Money").text);
        Assert.Equal("-10", Find<Text>("Price Label").text);
        Assert.All(Find<Buy>("Shop Counter").GetComponentsInChildren<Transform>().Where(t => t.gameObject.name == "Slot"), slot => Assert.Equal(1, slot.childCount));
    }

    [Fact]
    public void InVersusEachTeamPaysForItsOwnPlayers()
    {
        StaticClass.versusMode = true;
        StaticClass.playersSelected = 2;
        Open("Labor");
        // At 15, team one can afford one glass: the first press leaves 5 and the second is
        // refused. Player 2 pays from team two's 100.
        Game.money = 15;
        CarryTo(0);
        Press("Buy1");
        Press("Buy1");
        CarryTo(-20);
        CarryTo(0, 2);
        Press("Buy2");
        Assert.Equal(5, Game.GetMoney());
        Assert.Equal(90, Game.GetVersusMoney());
        Assert.Equal("-10", Find<Text>("Team One Money").text);
        Assert.Equal("-10", Find<Text>("Team Two Money").text);
    }

    [Fact]
    public void MoneyDisplayReturnsToTheTotalAfterTwoSeconds()
    {
        Open("Labor");
        CarryTo(0);
        Press("Buy1");
        Assert.Equal("money sub", Find<Image>("Money Image").sprite.name);
        // 101 frames after the purchase, the total of 90 is back with the plain sprite.
        Frames(2.02f);
        Assert.Equal("90", Find<Text>("Money").text);
        Assert.Equal("money", Find<Image>("Money Image").sprite.name);
    }

    /// <summary>
    /// In co-op, 150 wins and 149 loses; team two's amount is asserted at 100 in every row.
    /// </summary>
    [Theory]
    [InlineData(false, 150, "Win")]
    [InlineData(false, 149, "Lose")]
    [InlineData(true, 149, "VersusResult")]
    public void RoundEndsWhenTheClockRunsOut(bool versus, int money, string result)
    {
        StaticClass.versusMode = versus;
        Open("Labor");
        Assert.Equal("3:59", Find<Text>("Time").text);
        Game.money = money;
        // 12000 frames of 0.02 s make four minutes.
        Frames(240);
        Assert.Equal(result, SceneManager.GetActiveScene().name);
        Assert.Equal(money, versus ? StaticClass.versusMoneyAmounts[0] : StaticClass.amount);
        Assert.Equal(100, StaticClass.versusMoneyAmounts[1]);
    }

    [Fact]
    public void RoundIsLostEarlyWhenNoProfitIsLeft()
    {
        Open("Labor");
        // 5 is below one glass's price, and one frame is enough to lose.
        Game.money = 5;
        Frames(0.02f);
        Assert.Equal("Lose", SceneManager.GetActiveScene().name);
        Assert.Equal(5, StaticClass.amount);
    }

    [Fact]
    public void EscapePausesAndResumeResumes()
    {
        Open("Labor");
        Press("escape");
        Assert.Equal(0f, Time.timeScale);
        // Shown gives null for inactive objects, so this checks that the Info panel is hidden
        // while paused.
        Assert.Null(Shown("Info"));
        Assert.Same(Find<Button>("Resume"), Button.selected);
        Click("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Shown("Pause Menu"));
        Assert.NotNull(Shown("Info"));
    }

    [Fact]
    public void NewGlassHoldsABuyablePotionAndIsRegistered()
    {
        Open("Labor");
        var glass = BuyAndHold();
        Assert.Contains(glass.potionData.Id, new[] { 2, 7, 8 });
        Assert.Equal(glass.potionData.Color.name, glass.potion_full.GetComponent<Renderer>().material.name);
        // glasses is a private HashSet on GameManager, read by reflection.
        var glasses = (HashSet<Glass>)typeof(GameManager).GetField("glasses", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
        Assert.Contains(glass, glasses);
    }

    [Fact]
    public void PotionsMixAndEveryPotionHasAFridgeAndAFireChange()
    {
        Open("Labor");
        var mixes = PotionMixes.instance;
        // The buyable ids 2, 7 and 8 mix pairwise into 4, 1 and 3; 6 with 6 stays 6, and 1 with 2
        // gives 0.
        Assert.Equal(4, mixes.MixPotions(7, 2).Id);
        Assert.Equal(1, mixes.MixPotions(2, 8).Id);
        Assert.Equal(3, mixes.MixPotions(8, 7).Id);
        Assert.Equal(6, mixes.MixPotions(6, 6).Id);
        Assert.Equal(0, mixes.MixPotions(1, 2).Id);
        Assert.All(mixes.potions, potion => Assert.NotNull(mixes.fridgePotions[potion].Color));
        Assert.All(mixes.potions, potion => Assert.NotNull(mixes.firePotions[potion].Color));
        Assert.Equal(5, mixes.fridgePotions[mixes.potions[2]].Id);
        Assert.Equal(6, mixes.firePotions[mixes.potions[7]].Id);
    }
}
