/*
 * Most tests open the Labor scene, buy a glass, pick it up, move the player so the glass hangs
 * over a station at a chosen x, and let go. They then step the clock in 0.02-second frames. Timed
 * changes are checked on both sides of their deadline: just short of it the glass is unchanged,
 * and a few frames later it has changed.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A glass bought and carried by player 1, let go with Select1 over the stations.
/// </summary>
public class GlassTests : SceneTest
{
    [Fact]
    public void FridgeChangesAGlassInFourSecondsBehindItsDoor()
    {
        Open("Labor");
        var glass = BuyAndHold();
        var potion = glass.potionData;
        CarryTo(4);
        Press("Select1");
        var door = Find<Renderer>("Fridge Door");
        Assert.True(door.enabled);
        Assert.Equal("Fridge", glass.transform.parent.gameObject.name);
        // Press runs one frame, and 3.9 s and 0.2 s round to 195 and 10 frames. So the potion must
        // be unchanged 3.92 s after the press and changed by 4.12 s.
        Frames(3.9f);
        Assert.Same(potion, glass.potionData);
        Frames(0.2f);
        Assert.Same(PotionMixes.instance.fridgePotions[potion], glass.potionData);
        Assert.False(door.enabled);
        Assert.True(glass.GetComponent<Collider>().enabled);
    }

    /// <summary>
    /// Each row is a station's x, its delay in seconds, and whether the result comes from
    /// firePotions rather than fridgePotions.
    /// </summary>
    [Theory]
    [InlineData(-4, 6, true)]
    [InlineData(-7, 4, false)]
    [InlineData(-10, 4, true)]
    public void FireRobotAndRobotFireChangeAGlass(float station, float seconds, bool fireTable)
    {
        Open("Labor");
        var glass = BuyAndHold();
        var potion = glass.potionData;
        CarryTo(station);
        Press("Select1");
        // For the 6-second row, the old potion is checked at 5.92 s after the press and the new
        // one at 6.12 s.
        Frames(seconds - 0.1f);
        Assert.Same(potion, glass.potionData);
        Frames(0.2f);
        Assert.Same((fireTable ? PotionMixes.instance.firePotions : PotionMixes.instance.fridgePotions)[potion], glass.potionData);
    }

    [Fact]
    public void ChangingGlassCannotBePickedUp()
    {
        Open("Labor");
        var glass = BuyAndHold();
        CarryTo(4);
        Press("Select1");
        Press("Select1");
        Assert.Equal("Fridge", glass.transform.parent.gameObject.name);
        Frames(4.1f);
        // After 4.1 s the change is done, and the same press moves the glass into player 1's hand.
        Press("Select1");
        Assert.Same(PlayerNumber(1).transform, glass.transform.parent);
    }

    [Fact]
    public void GlassDroppedOnTheFloorBreaksAndIsGoneAfterTwoSeconds()
    {
        Open("Labor");
        var glass = BuyAndHold();
        CarryTo(2.5f);
        Press("Select1");
        Assert.True(glass.splitPotion.activeSelf);
        Assert.Equal(0f, glass.transform.position.y);
        Frames(1.9f);
        // This uses Object's bool conversion, which turns false once the glass is destroyed.
        Assert.True(glass);
        Frames(0.2f);
        Assert.False(glass);
    }

    [Fact]
    public void GlassLetGoOnACounterRestsOnIt()
    {
        Open("Labor");
        var glass = BuyAndHold();
        Press("Select1");
        Frames(3);
        Assert.True(glass);
        // Without CarryTo the player is still at x = 0 from BuyAndHold, so the glass is let go
        // over the shop counter.
        Assert.Null(glass.transform.parent);
        Assert.False(glass.splitPotion.activeSelf);
        Assert.Equal(1.19f, glass.transform.position.y, 0.001f);
    }

    [Fact]
    public void GlassLetGoInTheBinIsGone()
    {
        Open("Labor");
        var glass = BuyAndHold();
        CarryTo(10);
        Press("Select1");
        Frames(0.02f);
        // binSound is private, so it is read by reflection.
        var binSound = (AudioSource)typeof(Glass).GetField("binSound", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(glass);
        Assert.True(binSound.isPlaying);
        // The sound ends before the glass is gone, and is not started again.
        binSound.Stop();
        // AudioSource here only stops when told, so a false isPlaying after 30 more frames shows
        // Play was not called again.
        Frames(0.6f);
        Assert.False(binSound.isPlaying);
        Assert.False(glass);
    }

    [Fact]
    public void PortalMovesAGlassToItsPair()
    {
        Open("Labor");
        var glass = BuyAndHold();
        CarryTo(13);
        Press("Select1");
        Frames(0.3f);
        Assert.True(glass.GetComponent<Animator>().GetBool("Teleports"));
        Frames(0.8f);
        Assert.Equal(-5f, glass.transform.position.z);
        Assert.False(glass.GetComponent<Animator>().GetBool("Teleports"));
    }

    [Fact]
    public void HeldGlassMixesWithTheGlassItTouches()
    {
        Open("Labor");
        CarryTo(0);
        Press("Buy1");
        var glass = BuyAndHold();
        var other = Find<Buy>("Shop Counter").position1.GetComponentInChildren<Glass>();
        // The expected mix is taken before the press, since mixing replaces the held glass's
        // potionData.
        var expected = PotionMixes.instance.MixPotions(glass.potionData.Id, other.potionData.Id);
        CarryTo(-0.6f);
        Press("Select1");
        Assert.Same(expected, glass.potionData);
        Assert.Same(PlayerNumber(1).transform, glass.transform.parent);
    }

    [Fact]
    public void SoldGlassEarnsItsValueForItsHoldersTeam()
    {
        StaticClass.versusMode = true;
        StaticClass.playersSelected = 2;
        Open("Labor");
        var glass = BuyAndHold();
        int value = glass.potionData.Value;
        CarryTo(7);
        Press("Select1");
        Frames(0.02f);
        Assert.False(glass);
        // Each team starts at 100 and a glass costs 10, so a sale leaves 90 plus the potion's
        // value.
        Assert.Equal(90 + value, Game.GetMoney());
        Assert.Contains("+" + value, Object.FindObjectsOfType<Text>().Select(label => label.text));

        // Player 1 steps away, so only player 2 is at the counter and the sale station.
        CarryTo(-20);
        glass = BuyAndHold(2);
        value = glass.potionData.Value;
        CarryTo(7, 2);
        Press("Select2");
        Frames(0.02f);
        Assert.Equal(90 + value, Game.GetVersusMoney());
    }

    [Fact]
    public void FlameChangesSizeEveryHalfSecond()
    {
        Open("Labor");
        var flame = Shown("Fire").transform;
        // After Open's frame and 26 more frames, 0.54 s in, the flame still has its first size; a
        // further 0.55 s passes another half-second.
        Frames(0.52f);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), flame.localScale);
        Frames(0.55f);
        Assert.NotEqual(new Vector3(0.5f, 0.5f, 1), flame.localScale);
    }
}
