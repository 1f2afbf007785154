/*
 * Plays the prototype scene through Play, finding each player's PlayerInterface on the object
 * named Player 0, 1 or 2 and checking its bombs and incoming fuses. Tests add fuses directly, then
 * wait whole frames, and leave the hand-over screen with a bare click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PrototypeTests
{
    static PlayerInterface P(int number)
    {
        return GameObject.Find("Player " + number).GetComponent<PlayerInterface>();
    }

    [Fact]
    public void StartShowsPlayerZerosTurn()
    {
        string screen = Play.Load("prototype");
        Assert.Equal(new[] { P(0), P(1), P(2) }, PlayerManager.instance.players);
        // Buttons are numbered from 1 in drawing order, so the two Shoot and two Give buttons come
        // first.
        foreach (string s in new[] { "INCOMING", "[1] Shoot P1", "[2] Shoot P2", "[3] Give to P1", "[4] Give to P2", "Bombs: 3", "Turn: 10" })
            Assert.Contains(s, screen);
    }

    [Fact]
    public void ShootGivesTheTargetAFuse()
    {
        Play.Load("prototype");
        Play.Press("Shoot P1");
        Assert.InRange(P(1).incoming.Single(), 30f, 60f);
        Assert.Equal(2, P(0).missiles);
    }

    [Fact]
    public void GiveMovesABomb()
    {
        Play.Load("prototype");
        Play.Press("Give to P2");
        Assert.Equal(4, P(2).missiles);
        Assert.Equal(2, P(0).missiles);
    }

    [Fact]
    public void InterceptRemovesTheFuse()
    {
        Play.Load("prototype");
        P(0).incoming.Add(40);
        // Press reads the last screen, so a frame must be drawn after the fuse is added before its
        // X can be found.
        Play.Run("wait 0.1");
        Play.Press("X");
        Assert.Empty(P(0).incoming);
        Assert.Equal(2, P(0).missiles);
    }

    [Fact]
    public void AddIncomingSendsAFuseToItsOwnPlayer()
    {
        Play.Load("prototype");
        P(1).addIncoming = true;
        Play.Run("wait 0.1");
        // The bound of 29 leaves room for the fuse ticking during the two frames.
        Assert.InRange(P(1).incoming.Single(), 29f, 60f);
        Assert.Empty(P(0).incoming);
    }

    /// <summary>
    /// Three ways to end Player 0's turn: firing all three bombs, the turn button, or letting 10 s
    /// run out as 9.5 then 0.5.
    /// </summary>
    [Theory]
    [InlineData("Shoot P1", 3)]
    [InlineData("Turn: ", 1)]
    [InlineData(null, 0)]
    public void TurnEndsAndHandsOver(string button, int presses)
    {
        Play.Load("prototype");
        P(1).incoming.Add(40);
        for (int i = 0; i < presses; i++)
            Play.Press(button);
        if (button == null)
            Assert.Contains("Bombs: 3", Play.Run("wait 9.5"));
        Assert.Contains("Pass to Player 1", Play.Run("wait 0.5"));
        float[] fuses = P(1).incoming.ToArray();
        Play.Run("wait 2");
        Assert.Equal(fuses, P(1).incoming);
        string screen = Play.Run("click");
        Assert.Contains("Shoot P0", screen);
        Assert.Contains("Bombs: 3", screen);
        Assert.Contains("Turn: 10", screen);
        // Player 0 is back to 3 bombs in every case, even after firing all three.
        Assert.Equal(3, P(0).missiles);
    }

    // Player 1's turn ends with one player's fuse below zero: the turn goes to the player after Player 1
    // among those left.
    [Theory]
    [InlineData(0, 2)]
    [InlineData(1, 2)]
    [InlineData(2, 0)]
    public void DeathTakesThePlayerOutOfTheOrder(int dead, int next)
    {
        Play.Load("prototype");
        Play.Press("Turn: ");
        // The wait matters: a bare click is ignored until a screen has been up for a second, as
        // the last test checks.
        Play.Run("wait 1", "click");
        P(dead).incoming.Add(0.5f);
        Play.Run("wait 1");
        Play.Press("Turn: ");
        Assert.Contains("Player " + dead + " dies.", Play.Screen);
        Assert.Contains("Pass to Player " + next, Play.Run("wait 1", "click"));
        Assert.DoesNotContain(P(dead), PlayerManager.instance.players);
        Assert.DoesNotContain("Shoot P" + dead, Play.Run("wait 1", "click"));
    }

    [Fact]
    public void ClickBeforeItsSecondDoesNothing()
    {
        Play.Load("prototype");
        P(0).incoming.Add(0.5f);
        Play.Run("wait 1");
        Play.Press("Turn: ");
        // At 0.5 s the click is ignored; the next, at 1 s, moves on, and the same holds on the
        // hand-over screen.
        Assert.Contains("Player 0 dies.", Play.Run("wait 0.5", "click"));
        Assert.Contains("Pass to Player 1", Play.Run("wait 0.5", "click"));
        Assert.Contains("Pass to Player 1", Play.Run("wait 0.5", "click"));
        Assert.Contains("Bombs: 3", Play.Run("wait 0.5", "click"));
    }
}
