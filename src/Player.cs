/*
 * Holds one player's data: country, incoming missiles, recent helpers, death state and time, and a
 * missile total that sums basic and extra.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; public class Player:MonoBehaviour {
    public int id;
    public Country country;
    public List<Missile> Incoming;
    public List<Player> recentHelpers;
    public bool dead;
    public int missilesBasic, missilesExtra;
    public float timeOfDeath;
    public int missiles { get { return missilesBasic+missilesExtra; }}
}
