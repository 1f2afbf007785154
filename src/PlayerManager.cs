/*
 * Spawns the players, tracks whose turn it is and shows the screens between turns through one
 * static instance. At each turn end, checkForDeaths removes players holding any expired timer.
 * NextPlayer then advances activePlayer and raises the death screen or the blank screen. Update
 * clears these screens on clicks, each accepted only once MakeClickable runs a second later.
 */
using UnityEngine; using System.Collections; using System.Linq; using System.Collections.Generic;

public class PlayerManager : MonoBehaviour {
    public static PlayerManager instance;
    public Transform playerPrefab;
    public List<PlayerInterface> players;
    public List<float> deathScreenList;
    public int numberOfPlayers = 3;
    public float turnLength = 10f;
    public int activePlayer;
    public bool blankScreen, deathScreen;
    public float timerMin, timerMax;
    bool clickable;
    public int decrementCounter;
    void Awake () {
        // With 3 players and 10 s turns, new timers fall between 30 and 60 s.
        timerMin = numberOfPlayers * turnLength;
        timerMax = numberOfPlayers * turnLength* 2;
        if(instance == null) instance = this;
    }
    void Start () {
        for (int i = 0; i < numberOfPlayers; i++) {
            var Player = Instantiate(playerPrefab) as Transform;
            Player.GetComponent<PlayerInterface>().playerNumber = i;
            Player.GetComponent<PlayerInterface>().timerMin = timerMin;
            Player.GetComponent<PlayerInterface>().timerMax = timerMax;
            this.players.Add(Player.GetComponent<PlayerInterface>());
        }
    }
    void Update () {
        if(Input.GetMouseButtonDown(0)&&deathScreen&&clickable) {
            // Clearing clickable here keeps the same click from also passing the blank-screen
            // check below.
            deathScreen = false; blankScreen = true; clickable = false; instance.Invoke("MakeClickable", 1);
        }
        if(Input.GetMouseButtonDown(0)&&blankScreen&&clickable) {
            blankScreen = false; clickable = false;
        }
    }
    public static void checkForDeaths () {
        instance.decrementCounter = 0;
        instance.deathScreenList = new List<float>();
        List<PlayerInterface> removalList = new List<PlayerInterface>();
        foreach(PlayerInterface p in instance.players) {
            foreach(float i in p.incoming) {
                if(!removalList.Contains(p)&&i<0) {
                    // Counts removed players numbered at or before the active one, so NextPlayer
                    // keeps its place. For example, with active index 2 and player 0 dead, 2 + 1 −
                    // 1 = 2 picks the player formerly at index 3.
                    if(p.playerNumber<=instance.players[instance.activePlayer].playerNumber)
                        instance.decrementCounter++;
                    removalList.Add(p);
                    instance.deathScreenList.Add(p.playerNumber);
                }
            }
        }
        // Removal waits until after the loop, since changing a list during a foreach over it
        // throws.
        foreach(PlayerInterface p in removalList)
            instance.players.Remove(p);
    }
    void MakeClickable () { clickable = true; }
    public static void NextPlayer () {
        instance.activePlayer++;
        instance.activePlayer-=instance.decrementCounter;
        instance.decrementCounter = 0;
        if(instance.activePlayer >= instance.players.Count) instance.activePlayer = 0;
        instance.players[instance.activePlayer].startTimer();
        if(instance.deathScreenList.Count==0) {
            instance.blankScreen = true;
            instance.Invoke("MakeClickable", 1);
        } else {
            instance.deathScreen = true;
            instance.Invoke("MakeClickable", 1);
        }
    }
}
