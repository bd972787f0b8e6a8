using UnityEngine;

/// <summary>
/// The player's side of combat; energyMultiplier (above 1) scales the energy the war pods gain.
/// </summary>
public class PlayerController : MonoBehaviour
{
    private static PlayerController _instance = null;
    public static PlayerController Instance { get { return _instance; } }

    public float energyMultiplier = 1f;

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }
}
