/*
 * Plays the game scene through Play, pressing buttons by their text and waiting in whole frames,
 * and checks GameManager, Player and Missile state beside the printed screen. Begin loads a fresh
 * scene for each test and reaches Player 0's first turn; several tests set timeLeft or DeadPlayers
 * directly to reach a case without waiting it out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    static GameManager Game
    {
        get { return GameObject.Find("GameManager").GetComponent<GameManager>(); }
    }

    static Player P(int id)
    {
        return Game.Players[id];
    }

    // Starts the game and goes through the hand-over to Player 0's turn.
    static string Begin()
    {
        Play.Load("game");
        Assert.Contains("Pass to Player 0", Play.Press("Start"));
        return Play.Press("Ready");
    }

    [Fact]
    public void StartLeadsToPlayerZerosTurn()
    {
        string screen = Begin();
        Assert.Contains("Bombs: 3", screen);
        Assert.Contains("Turn: 10", screen);
    }

    [Fact]
    public void FireSendsABlinkingMissileOnACurve()
    {
        Begin();
        Play.Press("Shoot P1");
        Missile missile = P(1).Incoming.Single();
        Assert.InRange(missile.timeLeft, 30f, 60f);
        // Two frames (0.1 / 0.0625 rounds to 2): the missile is still by Player 0's launch point
        // at (0, 1, 0).
        Play.Run("wait 0.1");
        Assert.InRange(missile.transform.position.x, -0.1f, 0.1f);
        Assert.InRange(missile.transform.position.y, 0.9f, 1.1f);

        // Halfway, the curve lifts it off the straight line between (0, 1) and (20, 5).
        missile.timeLeft = missile.duration / 2;
        // Twenty frames of 0.0625 s is 1.25 s, within which the alpha must go both above 0.9 and
        // below 0.1.
        float[] alphas = Enumerable.Range(0, 20).Select(i => { Play.Run("wait 0.0625"); return missile.renderer.material.color.a; }).ToArray();
        Assert.InRange(missile.transform.position.x, 9.5f, 11.5f);
        // That line is at y = 3 halfway, so the lift must exceed 1.
        Assert.True(System.Math.Abs(missile.transform.position.y - 3) > 1);
        Assert.True(alphas.Max() > 0.9f && alphas.Min() < 0.1f);
    }

    [Fact]
    public void BasicMissilesGoFirstAndIncomingStaysSoonestFirst()
    {
        Begin();
        P(0).missilesExtra = 1;
        for (int i = 0; i < 3; i++)
            Play.Press("Shoot P1");
        Assert.Equal(0, P(0).missilesBasic);
        Assert.Equal(1, P(0).missilesExtra);
        Play.Press("Shoot P1");
        Play.Press("Shoot P1");
        // Three basic plus one extra is four missiles, so the fifth press fires nothing and four
        // arrive.
        Assert.Equal(0, P(0).missiles);
        Assert.Equal(P(1).Incoming.OrderBy(m => m.timeLeft), P(1).Incoming);
        Assert.Equal(4, P(1).Incoming.Count);
    }

    [Fact]
    public void InterceptNamesTheHelperOnTheNextHandOver()
    {
        Begin();
        Play.Press("Shoot P1");
        Play.Press("X");
        Assert.Empty(P(1).Incoming);
        // 3 bombs, less 1 to fire and 1 to intercept.
        Assert.Equal(1, P(0).missiles);
        Assert.DoesNotContain("Missile(Clone)", Play.Screen);
        Assert.Contains("Player 0 intercepted a missile for you.", Play.Press("Turn: "));
        Play.Press("Ready");
        Assert.DoesNotContain("intercepted", Play.Press("Turn: "));
        Assert.Empty(P(1).recentHelpers);
    }

    [Fact]
    public void TurnEndsOnTimeAndTimersStandStillOutsideTurn()
    {
        Begin();
        Play.Press("Shoot P1");
        // 9.5 s is 152 frames, leaving under a second on the turn; the newline keeps Turn: 10 from
        // matching.
        Assert.Contains("Turn: 1\n", Play.Run("wait 9.5"));
        Assert.Contains("Pass to Player 1", Play.Run("wait 0.5"));
        float left = P(1).Incoming[0].timeLeft;
        Play.Run("wait 5");
        // 80 frames outside the turn leave the missile's timer where it was.
        Assert.Equal(left, P(1).Incoming[0].timeLeft);
        Play.Press("Ready");
        Assert.Contains("Pass to Player 2", Play.Press("Turn: "));
    }

    [Fact]
    public void EndRoundSkipsTheDeadAndStopsWhenNoneIsAlive()
    {
        Begin();
        Game.DeadPlayers.Add(P(1));
        Play.Run("wait 0.1");
        Assert.Contains("Pass to Player 2", Play.Press("Turn: "));
        Game.DeadPlayers.Add(P(0));
        Game.DeadPlayers.Add(P(2));
        Game.EndRound();
        Assert.Equal(2, Game.currentPlayerIndex);
    }

    [Fact]
    public void MissileRunningOutKillsItsTarget()
    {
        Begin();
        Play.Press("Shoot P1");
        Play.Run("wait 0.1");
        P(1).Incoming[0].timeLeft = 0.5f;
        // 0.5 s runs out within the 16 frames of wait 1; the explosion copy stands at Player 1's
        // hit point.
        Assert.Contains("Explosion(Clone) at (20.0, 5.0, 0.0)", Play.Run("wait 1"));
        Assert.Equal(new[] { P(1) }, Game.DeadPlayers);
        // A death leaves the turn running; its Flash screen comes after the turn button.
        Assert.Equal(GameManager.Phase.Turn, Game.CurrentPhase);
        Assert.Contains("Player 1 dies.", Play.Press("Turn: "));
        Assert.Contains("Pass to Player 2", Play.Press("Continue"));
        Assert.DoesNotContain("P1", Play.Press("Ready"));
    }

    [Fact]
    public void LastPlayerAliveWins()
    {
        Begin();
        Play.Press("Shoot P1");
        Play.Press("Shoot P2");
        P(1).Incoming[0].timeLeft = 0.5f;
        P(2).Incoming[0].timeLeft = 1;
        // Both fuses run out within 32 frames, leaving Player 0 alone.
        Assert.Contains("Player 0 wins!", Play.Run("wait 2"));
    }

    [Fact]
    public void EscapeOpensTheMenu()
    {
        Begin();
        Play.Run("key Escape");
        Assert.DoesNotContain("Cancel", Play.Press("Cancel"));
        Play.Run("key Escape");
        Play.Press("Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GlowPulsesInTheTurnOfAPlayerWhoseMissileIsNear()
    {
        Begin();
        Play.Press("Shoot P1");
        // 9 s is below the Alarm's glowingAtTimeLeft of 10; the glow and sound are expected only
        // in Player 1's own turn, not in the hand-over before it or in Player 2's after.
        P(1).Incoming[0].timeLeft = 9;
        Play.Press("Turn: ");
        Assert.DoesNotContain("glowingRed", Play.Run("wait 1"));
        Play.Press("Ready");
        string screen = Play.Run("wait 1");
        Assert.Contains("texture glowingRed", screen);
        Assert.Contains("sound Alarm", screen);
        Play.Press("Turn: ");
        screen = Play.Run("wait 1");
        Assert.DoesNotContain("glowingRed", screen);
        Assert.DoesNotContain("sound Alarm", screen);
    }
}
