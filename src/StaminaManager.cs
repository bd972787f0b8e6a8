using UnityEngine;

/// <summary>
/// Regenerates stamina and special stamina over time up to their caps and spends them.
/// </summary>
public class StaminaManager : MonoBehaviour {
    private static StaminaManager _instance = null;
    public static StaminaManager Instance { get { return _instance; } }

    [HideInInspector]
    public System.DateTime lastSpecialEvent;
    private System.DateTime lastStaminaEvent;

    void Awake () {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    /// <summary>
    /// Whole gains earned since that time; the leftover seconds toward the next gain go to fraction.
    /// </summary>
    public int CalculateStaminaGainsFromDateTime (System.DateTime since, double secondsPerGain, out double fraction) {
        double seconds = System.Math.Max (0, (UnbiasedTime.Instance.Now () - since).TotalSeconds);
        double gains = System.Math.Floor (seconds / secondsPerGain);
        fraction = seconds - gains * secondsPerGain;
        return (int) System.Math.Min (gains, int.MaxValue);
    }

    /// <summary>
    /// Starts the once-a-second regeneration from the saved stamina times.
    /// </summary>
    public void StartStaminaTimer () {
        lastStaminaEvent = PlayerDataManager.Instance.GetLastStaminaEvent ();
        lastSpecialEvent = PlayerDataManager.Instance.GetLastSpecialStaminaEvent ();
        // A profile that never recorded a time starts its clocks now.
        if (lastStaminaEvent == default (System.DateTime)) PlayerDataManager.Instance.SaveStaminaEvent (lastStaminaEvent = UnbiasedTime.Instance.Now ());
        if (lastSpecialEvent == default (System.DateTime)) PlayerDataManager.Instance.SaveSpecialStaminaEvent (lastSpecialEvent = UnbiasedTime.Instance.Now ());
        CancelInvoke ("UpdateStamina");
        InvokeRepeating ("UpdateStamina", 0f, 1f);
    }

    void UpdateStamina () {
        PlayerDataManager data = PlayerDataManager.Instance;
        if (data == null) return;
        double fraction;
        int stamina = data.GetPlayerStamina (), max = data.GetPlayerMaxStamina ();
        if (stamina >= max) {
            // The clock stands still at the cap; spending restarts it.
            lastStaminaEvent = UnbiasedTime.Instance.Now ();
        } else {
            int gains = CalculateStaminaGainsFromDateTime (lastStaminaEvent, GameSettings.secondsPerStaminaGain, out fraction);
            if (gains > 0) {
                lastStaminaEvent = UnbiasedTime.Instance.Now ().AddSeconds (-fraction);
                data.SaveStamina (Mathf.Min (gains, max - stamina), Operation.Addition);
                data.SaveStaminaEvent (lastStaminaEvent);
            }
        }

        stamina = data.GetPlayerSpecialStamina ();
        if (stamina >= GameSettings.maxSpecialStamina) {
            lastSpecialEvent = UnbiasedTime.Instance.Now ();
        } else {
            int gains = CalculateStaminaGainsFromDateTime (lastSpecialEvent, GameSettings.secondsPerSpecialStaminaGain, out fraction);
            if (gains > 0) {
                lastSpecialEvent = UnbiasedTime.Instance.Now ().AddSeconds (-fraction);
                data.SaveSpecialStamina (Mathf.Min (gains, GameSettings.maxSpecialStamina - stamina), Operation.Addition);
                data.SaveSpecialStaminaEvent (lastSpecialEvent);
            }
        }
    }

    /// <summary>
    /// Spends stamina (or special stamina); false, and nothing spent, when the player has too little.
    /// </summary>
    public bool UseStamina (int amount, bool special) {
        PlayerDataManager data = PlayerDataManager.Instance;
        if (special) {
            if (data.GetPlayerSpecialStamina () < amount) return false;
            data.SaveSpecialStamina (amount, Operation.Subtract);
        } else {
            if (data.GetPlayerStamina () < amount) return false;
            if (data.GetPlayerStamina () >= data.GetPlayerMaxStamina ()) {
                lastStaminaEvent = UnbiasedTime.Instance.Now ();
                data.SaveStaminaEvent (lastStaminaEvent);
            }
            data.SaveStamina (amount, Operation.Subtract);
        }
        return true;
    }
}
