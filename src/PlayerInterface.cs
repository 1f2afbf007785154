/*
 * Runs one player's hot-seat turn through an immediate-mode GUI that is shown only on the active
 * player's instance. The GUI lists incoming missile timers with intercept buttons, shoot and give
 * buttons for each other player, and an end-turn button. Every action spends a missile, and the
 * turn ends when missiles reach zero or turnTime runs out. EndTurn refills missiles, lets
 * PlayerManager remove players with expired timers and moves to the next player. Timers count down
 * only while no blank or death screen is up.
 */
using System.Linq; using System.Collections.Generic; using UnityEngine; [ExecuteInEditMode]
public class PlayerInterface : MonoBehaviour {
    public List<float> incoming;
    public int playerNumber, missiles = 3, missilesPerTurn = 3;
    public bool addIncoming;
    static List<PlayerInterface> players;
    PlayerManager manager;
    public float turnTime, timerMin=5f, timerMax=10f;
    void Start () {
        transform.name = "Player "+playerNumber;
        // Each instance rebuilds the shared static list from every PlayerInterface in the scene.
        players = FindObjectsOfType<PlayerInterface>().Select(pi=>pi.GetComponent<PlayerInterface>()).ToList();
        manager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        turnTime = manager.turnLength;
    }
    void Update () {
        if(addIncoming) {
            addIncoming= false;
            SendMissile(playerNumber);
        }
        ManageTimers();
    }
    void SendMissile (int playerNumber) {
        if(missiles>0) {
            // First throws if no player has that number, and the timer range comes from
            // PlayerManager rather than from this object's own fields.
            players.Where(pi=>pi.playerNumber==playerNumber).First().incoming.Add(Random.Range(manager.timerMin, manager.timerMax)); missiles--;
        }
        if(missiles==0) EndTurn();
    }
    void LendMissile (int playerNumber) {
        if(missiles>0) {
            // The receiver's count rises now, so the gift can be spent on their next turn, until
            // their own EndTurn resets missiles.
            players.Where(pi=>pi.playerNumber==playerNumber).First().missiles++; missiles--;
        }
        if(missiles==0) EndTurn();
    }
    void InterceptMissile (int missileNumber) {
        if(missiles>0) {
            // missileNumber indexes the sorted list, so it matches the row of the X button that
            // was pressed.
            incoming.RemoveAt(missileNumber); missiles--;
        }
        if(missiles==0) EndTurn();
    }
    void ManageTimers () {
        if(!manager.blankScreen&&!manager.deathScreen) {
            for (int i = 0; i < incoming.Count; i++) incoming[i] -= Time.deltaTime;
            // Sorting keeps the soonest timer first, so expired negative values lead the list.
            incoming.Sort();
            turnTime -= Time.deltaTime;
            // Every instance counts down, but only the active player's instance ends the turn on
            // timeout.
            if(turnTime<0&&manager.players[manager.activePlayer].playerNumber==playerNumber) EndTurn();
        }
    }
    void EndTurn () {
        missiles = missilesPerTurn; PlayerManager.checkForDeaths(); PlayerManager.NextPlayer();
    }
    void OnGUI () {
        if(!PlayerManager.instance.blankScreen&&!PlayerManager.instance.deathScreen&&PlayerManager.instance.players[manager.activePlayer].playerNumber==playerNumber) {
            var incomingList = "INCOMING\n";
            incoming.ForEach (i=>incomingList += (i>0?i.ToString("F2"):"BOOM!!!")+"\n");
            GUI.Label(new Rect(20, 20, 200, 1000), incomingList);
            // Button i sits at y = 37 + 15i, so the third timer's X is at 67.
            for (int i = 0; i < incoming.Count(); i++) if(GUI.Button(new Rect(60,37 + i*15, 15, 15), "X")) InterceptMissile(i);
            for (int i = 0; i < manager.players.Count; i++) if(manager.players[i].playerNumber!=playerNumber&&GUI.Button(new Rect(220, 20 + i*35, 100, 30), "Shoot P" + manager.players[i].playerNumber)) SendMissile(manager.players[i].playerNumber);
            for (int i = 0; i < manager.players.Count; i++) if(manager.players[i].playerNumber!=playerNumber&&GUI.Button(new Rect(350, 20 + i*35, 100, 30), "Give to P" + manager.players[i].playerNumber)) LendMissile(manager.players[i].playerNumber);
            GUI.Label(new Rect(Screen.width - 150, 20, 150, 1000), "Bombs: "+missiles);
            if(GUI.Button(new Rect(Screen.width-150, Screen.height-50, 100, 30), "Turn: "+Mathf.CeilToInt(turnTime))) EndTurn();
        } else if(PlayerManager.instance.deathScreen&&PlayerManager.instance.players[manager.activePlayer].playerNumber==playerNumber) {
            for (int i = 0; i < manager.deathScreenList.Count; i++) GUI.Label(new Rect((Screen.width-100)/2, (i*30)+((Screen.height-30)/2), 200, 30), "Player "+manager.deathScreenList[i]+" dies.");
        } else if(PlayerManager.instance.blankScreen&&PlayerManager.instance.players[manager.activePlayer].playerNumber==playerNumber) {
            GUI.Label(new Rect((Screen.width-100)/2, (Screen.height-30)/2, 200, 1000), "Pass to Player "+manager.players[manager.activePlayer].playerNumber);
        }
    }
    public void startTimer () {
        turnTime = manager.turnLength;
    }
}
