using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A player's land: fireMissile launches from one of positionLaunch and hits one of positionHit, each picked at
/// random.
/// </summary>
public class Country : MonoBehaviour
{
    public List<Transform> positionLaunch;

    public List<Transform> positionHit;
}
