/*
 * Draws, on each OnGUI pass, the screen for GameManager's current phase and turns button presses
 * into changes to it: Start, Ready, X, Shoot, the turn button and Continue move the game on. It
 * reads players, deaths, timers and phase from GameManager on every pass, and the only state it
 * changes itself is helperScroll. Start must find the object named GameManager before the first
 * pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Draws one screen for each GameManager.Phase and hands the players' clicks on to GameManager.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public Texture2D darkPixel;

    public float scrollY;

    public float helperTimer;

    /// <summary>
    /// The helpers named on the hand-over screen, taken from the current player's recentHelpers.
    /// </summary>
    public List<Player> helperScroll;

    private GameManager gameManager;

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnGUI()
    {
        // Read in every phase, Menu included, so Players needs an entry at currentPlayerIndex
        // before the first OnGUI.
        Player current = gameManager.Players[gameManager.currentPlayerIndex];
        // Players without the dead, in Players' order; on the turn screen column i shows
        // living[i], so a dead player's column drops out and the rest move left.
        List<Player> living = gameManager.Players.Where(p => !gameManager.DeadPlayers.Contains(p)).ToList();

        if (gameManager.CurrentPhase == GameManager.Phase.Menu)
        {
            if (GUI.Button(new Rect((Screen.width - 100) / 2, (Screen.height - 30) / 2, 100, 30), "Start"))
                gameManager.StartGame();
        }
        else if (gameManager.CurrentPhase == GameManager.Phase.Transition)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), darkPixel);
            GUI.Label(new Rect((Screen.width - 100) / 2, (Screen.height - 30) / 2, 200, 30), "Pass to Player " + current.id);

            // Filled only while empty, so the names taken on a hand-over's first pass stay on its
            // later passes even if recentHelpers changes.
            if (helperScroll.Count == 0)
                helperScroll.AddRange(current.recentHelpers);

            for (int i = 0; i < helperScroll.Count; i++)
                GUI.Label(new Rect((Screen.width - 100) / 2, (Screen.height + 30) / 2 + i * 20, 300, 20), "Player " + helperScroll[i].id + " intercepted a missile for you.");

            if (GUI.Button(new Rect((Screen.width - 100) / 2, Screen.height - 50, 100, 30), "Ready"))
                gameManager.CurrentPhase = GameManager.Phase.Turn;
        }
        else if (gameManager.CurrentPhase == GameManager.Phase.Turn)
        {
            GUI.Label(new Rect(Screen.width - 150, 20, 150, 30), "Bombs: " + current.missiles);

            for (int i = 0; i < living.Count; i++)
            {
                GUI.Label(new Rect(20 + i * 150, 20, 150, 20), "Player " + living[i].id + " INCOMING");

                // The X in row j passes j, so the index given to interceptMissile is that row's
                // position in Incoming.
                for (int j = 0; j < living[i].Incoming.Count; j++)
                {
                    GUI.Label(new Rect(20 + i * 150, 40 + j * 20, 100, 20), living[i].Incoming[j].timeLeft.ToString("F2"));
                    if (GUI.Button(new Rect(120 + i * 150, 40 + j * 20, 20, 20), "X"))
                        gameManager.interceptMissile(living[i], j);
                }

                if (living[i] != current && GUI.Button(new Rect(20 + i * 150, Screen.height - 100, 100, 30), "Shoot P" + living[i].id))
                    gameManager.fireMissile(current, living[i]);
            }

            // Whole seconds rounded up: 9.4 left reads Turn: 10, and 0.3 reads Turn: 1.
            if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 50, 100, 30), "Turn: " + Mathf.CeilToInt(gameManager.turnTimeCounter)))
                gameManager.EndRound();
        }
        else if (gameManager.CurrentPhase == GameManager.Phase.Flash)
        {
            // Counted as died this round: dead players whose timeOfDeath is at or after
            // turnStarted.
            List<Player> died = gameManager.DeadPlayers.Where(p => p.timeOfDeath >= gameManager.turnStarted).ToList();

            for (int i = 0; i < died.Count; i++)
                GUI.Label(new Rect((Screen.width - 100) / 2, (Screen.height - 30) / 2 + i * 30, 200, 30), "Player " + died[i].id + " dies.");

            if (GUI.Button(new Rect((Screen.width - 100) / 2, Screen.height - 50, 100, 30), "Continue"))
                gameManager.StartRound();
        }
        else if (gameManager.CurrentPhase == GameManager.Phase.WinScreen)
        {
            // One label for each player not dead, all at one spot, and no button, so this screen
            // takes no clicks.
            for (int i = 0; i < living.Count; i++)
                GUI.Label(new Rect((Screen.width - 100) / 2, (Screen.height - 30) / 2, 200, 30), "Player " + living[i].id + " wins!");
        }
    }
}
