using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds up the damage the team deals (the endless and Mob Boss score) and shows it.
/// </summary>
public class TotalDamageManager : MonoBehaviour
{
    private static TotalDamageManager _instance = null;
    public static TotalDamageManager Instance { get { return _instance; } }

    [SerializeField]
    private Text totalDamageLabel;

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    // hitValue is negative for damage; heals add nothing
    public void AddTotalDamage (int hitValue)
    {
        if (hitValue >= 0)
            return;

        CombatManager.Instance.score -= hitValue;
        totalDamageLabel.text = CombatManager.Instance.score.ToString ();
    }
}
