/*
 * Runs a turn-based missile game. Each frame during the Turn phase, it counts down every missile
 * heading at each player and kills the target when a missile hits zero. It ends the turn when the
 * turn timer runs out. StartRound resets per-turn state but leaves the phase at Transition, and no
 * countdown runs until the phase is Turn. EndRound passes play to the next living player, or goes
 * to Flash instead if someone died that turn. fireMissile and interceptMissile each spend one of
 * the acting player's missiles through UseMissile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameManager : MonoBehaviour
{
    public GUIManager gui;

    public Transform missilePrefab;

    public Transform explosionPrefab;

    public List<Player> Players;

    public List<Player> DeadPlayers;

    public bool playerDied = false;

    /// <summary>
    /// Set by Escape and cleared by Cancel; while set, OnGUI draws the exit overlay, but manageTime
    /// keeps running.
    /// </summary>
    bool menu;

    public enum Phase { Menu, Turn, Transition, Flash, WinScreen }

    public float turnLength = 10;

    public int currentPlayerIndex;

    public int missileCount = 3;

    public Phase CurrentPhase = Phase.Menu;

    public bool TimeRunning
    {
        get { return CurrentPhase == Phase.Turn; }
    }

    public float missileTimeMin
    {
        // Flight time grows with the number of living players, so a missile lands one to two
        // rounds of turns later; for example, a 10-second turn with 4 players and 1 dead gives 30
        // to 60 seconds.
        get { return turnLength * (Players.Count - DeadPlayers.Count) * 1; }
    }

    public float missileTimeMax
    {
        get { return turnLength * (Players.Count - DeadPlayers.Count) * 2; }
    }

    public float turnTimeCounter;

    public float turnStarted;

    void Start()
    {

    }

    void Update()
    {
        manageTime();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            menu = true;
        }
    }

    void OnGUI()
    {
        if (menu)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), gui.darkPixel);

            if (GUI.Button(new Rect(Screen.width * .25f - 5, Screen.height * .50f, Screen.width * .25f, Screen.height * .25f), "Exit"))
            {
                Application.Quit();
            }

            if (GUI.Button(new Rect(Screen.width * .5f + 5, Screen.height * .50f, Screen.width * .25f, Screen.height * .25f), "Cancel"))
            {
                menu = false;
            }

        }
    }

    public void StartGame()
    {
        currentPlayerIndex = 0;
        StartRound();
    }

    public void StartRound()
    {
        gui.scrollY = 0;
        gui.helperTimer = Time.time;
        playerDied = false;
        turnStarted = Time.time;
        CurrentPhase = Phase.Transition;
        turnTimeCounter = turnLength;
        // Only the basic stock is refilled; missilesExtra carries over between turns.
        Players[currentPlayerIndex].missilesBasic = missileCount;
    }

    public void EndRound()
    {
        Players[currentPlayerIndex].recentHelpers.Clear();
        gui.helperScroll.Clear();

        // With everyone dead, the search below would never find a living player, so the turn order
        // is left as it is.
        if (Players.Count == DeadPlayers.Count)
            return;

        NextPlayer();

        // Skips dead players; this ends because at least one player is still alive.
        while (DeadPlayers.Contains(Players[currentPlayerIndex]))
        {
            NextPlayer();
        }

        // playerDied is set by manageTime during the turn just ended.
        if (!playerDied)
            StartRound();
        else
        {
            CurrentPhase = Phase.Flash;
        }

    }

    void NextPlayer()
    {

        currentPlayerIndex++;

        if (currentPlayerIndex == Players.Count)
        {
            currentPlayerIndex = 0;
        }
    }

    void manageTime()
    {
        if (TimeRunning)
        {
            foreach (Player p in Players)
            {
                // Hits are gathered and removed after the index loop, so Incoming is never changed
                // while it is being walked.
                List<Missile> destroyThis = new List<Missile>();

                for (int i = 0; i < p.Incoming.Count; i++)
                {
                    p.Incoming[i].timeLeft -= Time.deltaTime;

                    if (p.Incoming[i].timeLeft <= 0)
                    {
                        // Guards against adding a player twice when several missiles land on them.
                        if (!DeadPlayers.Contains(p))
                        {
                            DeadPlayers.Add(p);
                            playerDied = true;
                            p.timeOfDeath = Time.time;

                            // May switch the phase to WinScreen mid-frame; the turn timer below
                            // keeps counting only while the phase is still Turn.
                            checkVictory();
                        }

                        Instantiate(explosionPrefab, p.Incoming[i].transform.position, Quaternion.identity);

                        destroyThis.Add(p.Incoming[i]);
                    }
                }

                foreach (Missile m in destroyThis)
                {
                    p.Incoming.Remove(m);
                    Destroy(m.gameObject);
                }
            }

            turnTimeCounter -= Time.deltaTime;

            if (turnTimeCounter <= 0)
            {
                // EndRound can call StartRound, which resets turnTimeCounter to turnLength.
                EndRound();
            }
        }
    }

    void checkVictory()
    {
        // A player wins once every other player is dead; if all are dead, the first player in the
        // list satisfies this.
        foreach (Player p in Players)
        {
            bool shouldWin = true;

            foreach (Player otherP in Players)
            {
                if (otherP != p)
                    if (!DeadPlayers.Contains(otherP))
                    {
                        shouldWin = false;
                        break;
                    }
            }
            if (shouldWin)
            {
                CurrentPhase = Phase.WinScreen;
                return;
            }

        }
    }

    public void fireMissile(Player initiater, Player receiver)
    {
        if (Players[currentPlayerIndex].missiles <= 0)
            return;

        Transform m = (Instantiate(missilePrefab) as Transform);
        Missile M = m.GetComponent<Missile>();
        M.timeLeft = Random.Range(missileTimeMin, missileTimeMax);
        M.from = initiater.country.positionLaunch[UnityEngine.Random.Range(0, initiater.country.positionLaunch.Count)].position;
        M.to = receiver.country.positionHit[UnityEngine.Random.Range(0, receiver.country.positionHit.Count)].position;
        M.sender = initiater;
        M.receiver = receiver;

        receiver.Incoming.Add(M);

        // Rebuilds the list sorted by ascending timeLeft, so the missile due soonest is first.
        receiver.Incoming = receiver.Incoming.OrderBy(x => x.timeLeft).ToList();

        UseMissile(initiater);
    }

    public void interceptMissile(Player whosMissile, int missileIndex)
    {

        if (Players[currentPlayerIndex].missiles <= 0)
            return;

        // missileIndex must be a valid index into the target's Incoming list.
        Missile m = whosMissile.Incoming[missileIndex];

        whosMissile.Incoming.RemoveAt(missileIndex);

        Destroy(m.gameObject);

        // Records the current player as a helper; EndRound clears this list.
        whosMissile.recentHelpers.Add(Players[currentPlayerIndex]);

        UseMissile(Players[currentPlayerIndex]);

    }

    void UseMissile(Player who)
    {
        // Basic missiles are spent before extra ones; if both are zero, nothing changes.
        if (who.missilesBasic > 0)
            who.missilesBasic--;
        else if (who.missilesExtra > 0)
            who.missilesExtra--;
    }
}
